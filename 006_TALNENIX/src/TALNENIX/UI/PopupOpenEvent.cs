/*
 * Provides a global hook for popup opening: handlers added by Register run when Trigger is called
 * with the popup, and Trigger with no handlers does nothing.
 */
using System;
using R3;

namespace TALNENIX.UI
{
    public struct PopupOpenEvent
    {
        public delegate void Delegate(BasePopup popup);
        static event Delegate OnEvent;

        public static void Register(Delegate callback) {
            OnEvent += callback;
        }
        
        public static void Unregister(Delegate callback) {
            OnEvent -= callback;
        }

        public static void Trigger(BasePopup popup) {
            OnEvent?.Invoke(popup);
        }
    }
}
