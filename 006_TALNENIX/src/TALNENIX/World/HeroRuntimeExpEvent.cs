/*
 * Global channel for XP changes. A static R3 subject carries each HeroRuntimeExpEvent, and
 * callbacks registered here are subscribed to it and tracked per delegate so they can be removed
 * again. At subsystem registration the stream and all subscriptions are rebuilt, which drops
 * listeners left from an earlier play session.
 */
using System;
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    public struct HeroRuntimeExpEvent
    {
        private static Subject<HeroRuntimeExpEvent> _eventStream;
        /// <summary>
        /// Maps each registered callback to its subscription. Delegate equality makes the same
        /// method on the same target count as one callback.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<Action<HeroRuntimeExpEventType, HeroRuntimeExp>,
            IDisposable> _subscriptions =
            new System.Collections.Generic.Dictionary<Action<HeroRuntimeExpEventType, HeroRuntimeExp>, IDisposable>();

        public HeroRuntimeExpEventType EventType { get; }
        public HeroRuntimeExp RuntimeExp { get; }

        public HeroRuntimeExpEvent(HeroRuntimeExpEventType eventType, HeroRuntimeExp runtimeExp)
        {
            EventType = eventType;
            RuntimeExp = runtimeExp;
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void RuntimeInitialization()
        {
            // Old subscriptions are disposed before the subject is replaced, so no callback
            // carries over into the new stream.
            foreach (var disposable in _subscriptions.Values)
            {
                disposable.Dispose();
            }

            _subscriptions.Clear();
            _eventStream?.Dispose();
            _eventStream = new Subject<HeroRuntimeExpEvent>();
        }

        public static void Register(Action<HeroRuntimeExpEventType, HeroRuntimeExp> callback)
        {
            if (callback == null)
            {
                return;
            }

            // 이미 구독 중이면 무시
            if (_subscriptions.ContainsKey(callback))
            {
                return;
            }

            var subscription = _eventStream.Subscribe(evt => callback(evt.EventType, evt.RuntimeExp));
            _subscriptions.Add(callback, subscription);
        }

        public static void Unregister(Action<HeroRuntimeExpEventType, HeroRuntimeExp> callback)
        {
            if (callback == null)
            {
                return;
            }

            if (!_subscriptions.TryGetValue(callback, out var subscription))
            {
                return;
            }

            subscription.Dispose();
            // The subscription is disposed before removal, so the callback stops receiving events
            // right away.
            _subscriptions.Remove(callback);
        }

        public static void Trigger(HeroRuntimeExpEventType eventType, HeroRuntimeExp runtimeExp)
        {
            // Events sent while no stream exists are dropped by the null-conditional call.
            _eventStream?.OnNext(new HeroRuntimeExpEvent(eventType, runtimeExp));
        }
    }
}
