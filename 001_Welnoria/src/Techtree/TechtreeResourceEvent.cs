/*
 * Provides a process-wide static event channel for changes to any TechtreeResources value. The
 * value setter calls Trigger with the changed resource, and listeners add and remove themselves
 * with Register and Unregister.
 */
using UnityEngine;
namespace Welnoria.Techtree
{
    public struct TechtreeResourceEvent
    {
        public delegate void Delegate(TechtreeResources resource);
        static Delegate OnEvent;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void RuntimeInitialization()
        {
            // Clearing the event at subsystem registration drops listeners left over from an
            // earlier play session when domain reload is turned off.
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
        public static void Trigger(TechtreeResources resource)
        {
            OnEvent?.Invoke(resource);
        }
    }
}
