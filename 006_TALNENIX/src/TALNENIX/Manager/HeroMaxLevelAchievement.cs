/*
 * Serializable struct pairing one HeroType with one AchievementData entry, so Unity can serialize
 * it in lists.
 */
using System;
using UnityEngine;
using TALNENIX.Model;
using TALNENIX.Common;

namespace TALNENIX.Manager
{
    [Serializable]
    public struct HeroMaxLevelAchievement
    {
        public HeroType Hero;
        public AchievementData Achievement;
    }
}
