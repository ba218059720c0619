// Stand-in for MoreMountains.Tools' event system: MMEventManager (listeners registered per event
// type, triggered in order), MMEventListener<T>, and the Tools event structs the project triggers
// (MMGameEvent, MMFadeInEvent, MMFadeOutEvent).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace MoreMountains.Tools
{
    public partial interface MMEventListener<T>
    {
        void OnMMEvent(T eventType);
    }

    public static partial class MMEventManager
    {
        static readonly Dictionary<Type, List<object>> subscribers = new Dictionary<Type, List<object>>();

        static MMEventManager() => Engine.OnReset += () => subscribers.Clear();

        public static void AddListener<T>(MMEventListener<T> listener)
        {
            if (!subscribers.TryGetValue(typeof(T), out var list)) subscribers[typeof(T)] = list = new List<object>();
            if (!list.Contains(listener)) list.Add(listener);
        }

        public static void RemoveListener<T>(MMEventListener<T> listener)
        {
            if (subscribers.TryGetValue(typeof(T), out var list)) list.Remove(listener);
        }

        public static void TriggerEvent<T>(T newEvent)
        {
            if (!subscribers.TryGetValue(typeof(T), out var list)) return;
            // Listeners here run in the order they were added, while the real MMEventManager calls
            // them from the last added to the first.
            foreach (var listener in list.ToArray())
                if (list.Contains(listener)) ((MMEventListener<T>)listener).OnMMEvent(newEvent);
        }
    }

    public partial struct MMGameEvent
    {
        public string EventName;

        public static void Trigger(string newName) => MMEventManager.TriggerEvent(new MMGameEvent { EventName = newName });
    }

    public partial struct MMFadeInEvent
    {
        public float Duration;
        public MMTweenType Curve;

        public static void Trigger(float duration, MMTweenType tween) =>
            MMEventManager.TriggerEvent(new MMFadeInEvent { Duration = duration, Curve = tween });
    }

    public partial struct MMFadeOutEvent
    {
        public float Duration;
        public MMTweenType Curve;
        public int ID;
        public bool IgnoreTimeScale;
        public Vector3 WorldPosition;

        public static void Trigger(float duration, MMTweenType tween, int id = 0, bool ignoreTimeScale = true, Vector3 worldPosition = default) =>
            MMEventManager.TriggerEvent(new MMFadeOutEvent { Duration = duration, Curve = tween, ID = id, IgnoreTimeScale = ignoreTimeScale, WorldPosition = worldPosition });
    }
}
