/*
 * Defines the payload for hero stat events and a static event channel that registers, removes and
 * invokes handlers with an event type and that payload.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using UnityEngine;

namespace TALNENIX.Model
{
    public struct HeroStatsEventData
    {
        public HeroType HeroType;
        public int LevelUpCount;
        public int CurrentExp;
        public int CurrentUnlockPoints;
        public int CurrentLevel;
        public float Progress;

        public HeroStatsEventData(HeroType heroType)
        {
            // Zeroes every field before setting the hero type, since a struct constructor must
            // assign them all.
            this = default;
            HeroType = heroType;
        }

        /// <summary>
        /// CurrentUnlockPoints is not filled here and stays 0 from the chained constructor.
        /// </summary>
        public HeroStatsEventData(HeroStatsData heroStatsData, int levelUpCount = 0) : this(heroStatsData.HeroType)
        {
            HeroType = heroStatsData.HeroType;
            LevelUpCount = levelUpCount;
            CurrentExp = heroStatsData.CurrentXP;
            CurrentLevel = heroStatsData.CurrentLevel;
            Progress = heroStatsData.ExpProgress;
        }
    }

    public struct HeroStatsEvent
    {
        public delegate void Delegate(HeroStatsEventType eventType, HeroStatsEventData data);

        static event Delegate OnEvent;

        /// <summary>
        /// Clears handlers at subsystem registration so subscribers from an earlier play session
        /// don't survive when domain reload is skipped.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void RuntimeInitialization()
        {
            OnEvent = null;
        }

        public static void Register(Delegate callback)
        {
            OnEvent += callback;
        }

        public static void Unregister(Delegate callback)
        {
            OnEvent -= callback;
        }

        public static void Trigger(HeroStatsEventType eventType, HeroStatsEventData data)
        {
            // With no subscribers, triggering does nothing.
            OnEvent?.Invoke(eventType, data);
        }
    }
}
