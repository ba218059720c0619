/*
 * Two static event buses carry damage-meter messages: DamageMeterEvent sends a skill, a damage
 * amount and a subcategory, and DamageMeterUIEvent sends a UI event type with a skill. Listeners
 * attach with Register and detach with Unregister, passing the same delegate. Every Trigger call
 * reaches all current listeners synchronously.
 */
using TALNENIX.World;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
    public struct DamageMeterEvent
    {
        public delegate void Delegate(HeroSkill skill, double damageAmount, string subCategory);

        static event Delegate OnEvent;

        /// <summary>
        /// Clearing the handlers at subsystem registration, before the first scene loads, stops
        /// callbacks from an earlier play session from surviving when static fields are not reset
        /// between sessions.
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

        public static void Trigger(HeroSkill skill, double damageAmount, string subCategory)
        {
            // With no listeners registered, the null-conditional call makes Trigger do nothing.
            OnEvent?.Invoke(skill, damageAmount, subCategory);
        }
    }

    public struct DamageMeterUIEvent
    {
        public delegate void Delegate(DamageMeterUIEventTypes type, HeroSkill skill);

        static Delegate OnEvent;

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

        public static void Trigger(DamageMeterUIEventTypes type, HeroSkill skill)
        {
            OnEvent?.Invoke(type, skill);
        }
    }
}
