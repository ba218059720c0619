// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent(<T0..T3>) with runtime
// listeners called in the order they were added. Inspector-made (persistent) listeners don't exist
// here; a listener list is runtime state and is not copied by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract partial class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

        internal List<Delegate> Listeners => listeners ??= new List<Delegate>();

        internal void AddDelegate(Delegate d) => Listeners.Add(d);

        internal void RemoveDelegate(Delegate d)
        {
            // Only the first equal listener is removed. Unity's RemoveListener removes every
            // runtime call with the same target and method.
            int i = Listeners.FindIndex(x => x.Equals(d));
            if (i >= 0) Listeners.RemoveAt(i);
        }

        public void RemoveAllListeners() => Listeners.Clear();

        /// <summary>
        /// This is always 0 because persistent listeners don't exist here. Unity counts the
        /// listeners set up in the Inspector.
        /// </summary>
        public int GetPersistentEventCount() => 0;

        /// <summary>Stand-in only: the number of runtime listeners.</summary>
        public int ListenerCount => Listeners.Count;

        internal Delegate[] Snapshot() => Listeners.ToArray();
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);
        public void RemoveListener(UnityAction call) => RemoveDelegate(call);
        public void Invoke()
        {
            foreach (UnityAction d in Snapshot()) d();
        }
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> d in Snapshot()) d(arg0);
        }
    }

    [Serializable]
    public partial class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> d in Snapshot()) d(arg0, arg1);
        }
    }

    [Serializable]
    public partial class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (UnityAction<T0, T1, T2> d in Snapshot()) d(arg0, arg1, arg2);
        }
    }

    [Serializable]
    public partial class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (UnityAction<T0, T1, T2, T3> d in Snapshot()) d(arg0, arg1, arg2, arg3);
        }
    }
}
