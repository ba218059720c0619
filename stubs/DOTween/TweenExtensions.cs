// Stand-in for DOTween's extension methods that the game calls: the settings (SetEase, SetLoops,
// SetUpdate, From, OnComplete, OnKill, OnUpdate, Play), the controls (Kill, Complete, IsPlaying;
// a null tween is ignored) and the shortcuts (Transform.DOMove/DOPunchPosition/DOPunchScale,
// CanvasGroup.DOFade, Component.DOKill/DOComplete for the tweens that target it).
using System;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>true: the tween runs on unscaled time, unaffected by Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        /// <summary>Starts the tween from <paramref name="fromValue"/> (set at once) towards its end value.</summary>
        public static Tweener From(this Tweener t, float fromValue)
        {
            t.setFrom(fromValue);
            return t;
        }
    }

    public static partial class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = true;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) DOTween.Kill(t, complete);
        }

        /// <summary>Jumps to the end, raising OnComplete (and OnKill, as a finished tween dies).</summary>
        public static void Complete(this Tween t)
        {
            if (t != null && t.active && t.loops >= 0) t.Goto(t.FullDuration);
        }

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing && !t.completed;
    }

    public static partial class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, () => target.position, v => target.position = v, endValue, duration,
                (a, b, f) => Snap(Vector3.LerpUnclamped(a, b, f), snapping));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tweener.Create(target, () => target.alpha, v => target.alpha = v, endValue, duration, Mathf.LerpUnclamped);
        }

        /// <summary>Shakes localPosition along <paramref name="punch"/> and back, dying out to the start by the end.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Tweener.Create(target, () => target.localPosition, v => target.localPosition = v, punch, duration,
                (start, p, f) => Snap(start + p * Punch(f, vibrato, elasticity), snapping)).SetEase(Ease.Linear);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Tweener.Create(target, () => target.localScale, v => target.localScale = v, punch, duration,
                (start, p, f) => start + p * Punch(f, vibrato, elasticity)).SetEase(Ease.Linear);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            var own = DOTween.Running.Where(t => ReferenceEquals(t.target, target)).ToArray();
            foreach (var t in own) DOTween.Kill(t, complete);
            return own.Length;
        }

        /// <summary>Completes the tweens of <paramref name="target"/>; without callbacks, OnUpdate and OnComplete are skipped.</summary>
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            var own = DOTween.Running.Where(t => ReferenceEquals(t.target, target) && t.loops >= 0).ToArray();
            foreach (var t in own)
            {
                t.callbacks = withCallbacks;
                t.Goto(t.FullDuration);
            }
            return own.Length;
        }

        /// <summary>A swing of <paramref name="vibrato"/> half-waves at fraction f, fading to 0 at the end; backswings scaled by elasticity.</summary>
        static float Punch(float f, int vibrato, float elasticity)
        {
            float wave = Mathf.Sin(f * Mathf.PI * Math.Max(1, vibrato));
            if (wave < 0f) wave *= Mathf.Clamp01(elasticity);
            return wave * (1f - f);
        }

        static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
    }
}
