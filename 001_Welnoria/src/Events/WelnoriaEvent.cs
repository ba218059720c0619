/*
 * Parameterless event asset that keeps a list of callbacks for Raise to invoke. Duplicate
 * registrations are ignored, and OnEnd drops every callback by swapping in a fresh list.
 */
using System;
using System.Collections.Generic;

namespace Welnoria.Events
{
    public class WelnoriaEvent : DataObject
    {
        List<Action> listeners = new List<Action>();

        public override void OnEnd()
        {
            listeners = new List<Action>();
        }

        /// <summary>
        /// Iterates backwards so that a callback which unregisters itself during the raise doesn't
        /// shift the ones still to run.
        /// </summary>
        public void Raise()
        {
            for (int i = listeners.Count - 1; i >= 0; i--)
            {
                listeners[i].Invoke();
            }
        }

        public void RegisterListener(Action _action)
        {
            if (!listeners.Contains(_action))
            {
                listeners.Add(_action);
            }
        }

        public void UnregisterListener(Action _action)
        {
            if (listeners.Contains(_action))
            {
                listeners.Remove(_action);
            }
        }
    }
}
