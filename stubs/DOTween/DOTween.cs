// Stand-in for DOTween's manager (DOTween.Init, SetTweensCapacity, KillAll, Sequence, To) and
// DOVirtual.EasedValue. The running tweens advance in the Update stage of the stand-in player loop
// (UnityEngine.StandIn.Engine) by Time.deltaTime, or by unscaled time after SetUpdate(true), from
// the frame after they were made.
// Engine.Reset drops every tween without callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening
{
    public static partial class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.Register(LoopStage.Update, Update);
            Engine.OnReset += () => tweens.Clear();
        }

        /// <summary>
        /// Does nothing in this stub, while DOTween.Init sets up DOTween's manager and its
        /// settings.
        /// </summary>
        public static void Init() { }

        /// <summary>
        /// Both capacities are ignored here; DOTween sets its tween pool capacities to them.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToArray();
            foreach (var t in all) Kill(t, complete);
            return all.Length;
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Add(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweener.Create(null, () => getter(), v => setter(v), endValue, duration, Mathf.LerpUnclamped);
        }

        internal static void Add(Tween t) => tweens.Add(t);

        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static IEnumerable<Tween> Running => tweens;

        internal static void Kill(Tween t, bool complete)
        {
            if (!t.active) return;
            if (complete && !t.completed && t.loops >= 0) t.Goto(t.FullDuration);
            if (!t.active) return;
            t.active = false;
            tweens.Remove(t);
            (t as Sequence)?.KillChildren();
            Tween.Call(t.onKill);
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || !t.playing || t.createdFrame == Time.frameCount) continue;
                t.Goto(t.elapsed + (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime));
            }
        }
    }

    public static partial class DOVirtual
    {
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType) =>
            from + (to - from) * EaseCurve.Evaluate(easeType, lifetimePercentage);
    }
}
