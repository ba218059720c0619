/*
 * Serializable struct pairing a survival time threshold with one AchievementData entry.
 */
using TALNENIX.Common;
using System;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public struct SurvivalAchievement
    {
        /// <summary>
        /// The tooltip asks for 1000 * 60 * minutes, so five minutes is entered as 300000.
        /// </summary>
        [Tooltip("1000 * 60 * 분")]
        public float SurvivalTimeMinutes;
        public AchievementData Achievement;
    }
}
