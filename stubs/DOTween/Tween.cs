// Stand-in for DOTween's tween types (Tween, Tweener, Sequence, TweenCallback, DOGetter/DOSetter,
// LoopType). A tween reads its start value when it first updates, moves along its ease each frame,
// raises OnUpdate, then OnComplete at its end and OnKill when it goes; loops may restart or yoyo.
// A Sequence places tweens, intervals and callbacks one after another and drives them itself.
// A tween whose target object was destroyed is killed when it would next move (safe mode).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public abstract partial class Tween
    {
        internal object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool unscaled;
        internal bool playing = true;
        internal bool active = true;
        internal bool started;
        internal bool completed;
        internal bool callbacks = true;
        internal float elapsed;
        internal int createdFrame = Time.frameCount;
        internal Sequence parent;
        internal TweenCallback onComplete, onKill, onUpdate;

        /// <summary>Reads the start values (first update, or when a sequence first reaches the tween).</summary>
        internal abstract void Startup();

        /// <summary>Sets the tweened value at <paramref name="time"/> seconds into one loop.</summary>
        internal abstract void Apply(float time);

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>Moves the tween to <paramref name="time"/> seconds from its start; completes it at its end.</summary>
        internal void Goto(float time)
        {
            if (!active || completed) return;
            if (target is UnityEngine.Object o && o == null)
            {
                DOTween.Kill(this, false);
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed = time;
            bool end = time >= FullDuration;
            float local;
            if (end || duration <= 0f) local = duration;
            else
            {
                int loop = (int)(time / duration);
                local = time - loop * duration;
                if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
            }
            if (end && loopType == LoopType.Yoyo && loops % 2 == 0) local = 0f;
            Apply(local);
            if (callbacks) Call(onUpdate);
            if (!end) return;
            completed = true;
            if (callbacks) Call(onComplete);
            if (parent == null) DOTween.Kill(this, false);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public partial class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;

        internal override void Startup() => startup?.Invoke();

        internal override void Apply(float time) => apply(duration <= 0f ? 1f : EaseCurve.Evaluate(ease, time / duration));

        /// <summary>Sets a From value: the tween starts there instead of at the getter's value.</summary>
        internal Action<object> setFrom;

        /// <summary>A tweener from the getter's value (or a From value) to <paramref name="end"/>.</summary>
        internal static Tweener Create<T>(object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            var t = new Tweener { target = target, duration = duration };
            T start = default;
            bool fromSet = false;
            t.startup = () => { if (!fromSet) start = getter(); };
            t.apply = f => setter(lerp(start, end, f));
            t.setFrom = value =>
            {
                fromSet = true;
                start = (T)value;
                setter(start);
            };
            DOTween.Add(t);
            return t;
        }
    }

    public sealed partial class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        readonly HashSet<int> fired = new HashSet<int>();

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            if (t == null || !t.active) return this;
            DOTween.Remove(t);
            t.parent = this;
            items.Add((duration, t, null));
            duration += t.FullDuration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((duration, null, callback));
            return this;
        }

        internal override void Startup() { }

        internal override void Apply(float time)
        {
            for (int i = 0; i < items.Count && active; i++)
            {
                var (at, tween, callback) = items[i];
                if (time < at) continue;
                if (tween != null)
                {
                    tween.callbacks = callbacks;
                    tween.Goto(time - at);
                }
                else if (fired.Add(i) && callbacks) Call(callback);
            }
        }

        internal void KillChildren()
        {
            foreach (var item in items)
                if (item.tween != null) DOTween.Kill(item.tween, false);
        }
    }
}
