/*
 * Serializable struct pairing one HeroType with one AchievementData entry.
 */
using System;
using TALNENIX.Common;

namespace TALNENIX.Model
{
    [Serializable]
    public struct HeroStageClearAchievement
    {
        public HeroType Hero;
        public AchievementData Achievement;
    }
}
