using UnityEngine;

namespace TALNENIX
{
    public struct LoginEvent
    {
        public delegate void Delegate();

        static Delegate OnEvent;

        /// <summary>
        /// Clears the static delegate at startup, so handlers left from a previous play session
        /// without a domain reload do not fire.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void RuntimeInitialization()
        {
            OnEvent = null;
        }

    }
}
