/*
 * Event asset that passes the changed BlackboardVariable to each registered callback when raised;
 * registering a delegate already in the list is ignored.
 */
using Welnoria.Blackboard;

using System;
using System.Collections.Generic;


namespace Welnoria.Events
{
    public class BlackboardEvent : DataObject
    {
        List<Action<BlackboardVariable>> listeners = new List<Action<BlackboardVariable>>();

        /// <summary>
        /// Runs listeners from last to first, so a callback may unregister itself mid-raise without
        /// skipping others. A callback added mid-raise is not called until the next raise.
        /// </summary>
        public void Raise(BlackboardVariable _variable)
        {
            for (int i = listeners.Count - 1; i >= 0; i--)
            {
                listeners[i].Invoke(_variable);
            }
        }

        public void RegisterListener(Action<BlackboardVariable> _action)
        {
            if (!listeners.Contains(_action))
            {
                listeners.Add(_action);
            }
        }

        public void UnregisterListener(Action<BlackboardVariable> _action)
        {
            if (listeners.Contains(_action))
            {
                listeners.Remove(_action);
            }
        }
    }
}
