/*
 * A static event channel: listeners register a callback, and Trigger passes an event type and
 * skill to every registered one, doing nothing when none are registered.
 */
using TALNENIX.Model;
using UnityEngine;

namespace TALNENIX.Manager
{
    public struct HeroSkillEvent
    {
        private static event Delegate OnEvent;

        /// <summary>
        /// Clears subscribers at Unity's earliest load step so callbacks from a previous play
        /// session don't linger when statics survive between sessions.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void RuntimeInitialization()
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

        public static void Trigger(HeroSkillEventTypes type, SkillBaseSO skill)
        {
            OnEvent?.Invoke(type, skill);
        }

        public delegate void Delegate(HeroSkillEventTypes type, SkillBaseSO skill);
    }
}
