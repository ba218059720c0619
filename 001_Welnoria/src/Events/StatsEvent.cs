/*
 * Typed stats event whose payload carries up to three optional references: a changed value, an
 * achievement or a progression.
 */
using UnityEngine;

using Welnoria.Stats;

namespace Welnoria.Events
{
    public class StatsEvents : WelnoriaGenericEvent<StatsEventData>
    {

    }

    public class StatsEventData
    {
        public StatsValue newValue;
        public StatsAchievement newAchievement;
        public StatsProgression newProgression;

        /// <summary>
        /// Every argument defaults to null, so receivers must check which of the three fields is
        /// set.
        /// </summary>
        public StatsEventData(StatsValue newValue = null, StatsAchievement newAchievement = null, StatsProgression newProgression = null)
        {
            this.newValue = newValue;
            this.newAchievement = newAchievement;
            this.newProgression = newProgression;
        }
    }
}
