/*
 * Static event channel that passes a skill and the equipped skill list from Trigger to every
 * registered callback; Trigger does nothing when no callback is registered.
 */
using System;
using System.Collections.Generic;
using TALNENIX.Model;

namespace TALNENIX.World
{
    public struct SkillHandlerUpdateEvent
    {
        public delegate void Delegate(HeroSkill skill, List<HeroSkill> equipped);

        static event Delegate OnEvent;

        /// <summary>
        /// Clears the handlers at the start of each play session, so callbacks from an earlier run
        /// are not kept when the domain is not reloaded.
        /// </summary>
        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.SubsystemRegistration)]
        static void RuntimeInitialization() => OnEvent = null;

        public static void Register(Delegate callback) => OnEvent += callback;
        public static void Unregister(Delegate callback) => OnEvent -= callback;

        public static void Trigger(HeroSkill skill, List<HeroSkill> equipped) => OnEvent?.Invoke(skill, equipped);
    }
}
