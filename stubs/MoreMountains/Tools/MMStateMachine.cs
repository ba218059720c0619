// Stand-in for MoreMountains.Tools.MMStateMachine<T>: holds the current state and raises
// OnStateChange when it changes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Tools
{
    public partial class MMStateMachine<T> where T : struct
    {
        public GameObject Target;
        public bool TriggerEvents;
        public T CurrentState { get; protected set; }
        public Action OnStateChange;

        public MMStateMachine(GameObject target, bool triggerEvents)
        {
            Target = target;
            TriggerEvents = triggerEvents;
        }

        public virtual void ChangeState(T newState)
        {
            if (EqualityComparer<T>.Default.Equals(newState, CurrentState)) return;
            CurrentState = newState;
            // The library also records PreviousState and raises an event when TriggerEvents is
            // set; this stub does neither.
            OnStateChange?.Invoke();
        }
    }
}
