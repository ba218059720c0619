/*
 * Event that carries a payload of type T while still serving the parameterless listeners of its
 * base class.
 */
using System;
using System.Collections.Generic;

namespace Welnoria.Events
{
    public class WelnoriaGenericEvent<T> : WelnoriaEvent
    {
        /// <summary>
        /// This list is separate from the private base list, so the inherited OnEnd does not clear
        /// it.
        /// </summary>
        List<Action<T>> listeners = new List<Action<T>>();

        public void Raise(T eventData)
        {
            // Parameterless listeners run before any typed listener.
            Raise();

            for (int i = listeners.Count - 1; i >= 0; i--)
            {
                listeners[i].Invoke(eventData);
            }
        }

        public void RegisterListener(Action<T> _action)
        {
            if (!listeners.Contains(_action))
            {
                listeners.Add(_action);
            }
        }

        public void UnregisterListener(Action<T> _action)
        {
            if (listeners.Contains(_action))
            {
                listeners.Remove(_action);
            }
        }
    }
}
