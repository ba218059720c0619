/*
 * Static event for infinity-mode warnings, carrying a WarningType and a count. Handlers are added
 * and removed through Register and Unregister, and the list is cleared at subsystem registration
 * on play start.
 */
using UnityEngine;

namespace TALNENIX.Manager
{
    public struct InfinityModeWarningEvent
    {
        public delegate void Delegate(WarningType warningType, int num);

        static event Delegate OnEvent;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)] // 靜態事件在輸入遊戲時會不會因為Mono其他靜態事件而不被清空，導致邏輯不正確，因此被動態清空

        static void RuntimeInitialization()

        {

            OnEvent = null; // Reset the event to null when the domain is reloaded

        }

        public static void Register(Delegate callback)
        {
            OnEvent += callback;
        }

        public static void Unregister(Delegate callback)
        {
            OnEvent -= callback;
        }
    }
}
