// Stand-in for TweenPlayables (a Timeline tweening asset): tween clips whose behaviour is copied from
// a serialized template, Vector3 tween parameters (start/end values through an ease, optionally
// starting from the binding's initial value) and a mixer that sums weighted values and applies them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

namespace TweenPlayables
{
    public enum EaseType { Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InSine, OutSine, InOutSine }

    [Serializable]
    public partial struct EaseParameter
    {
        public EaseType easeType;

        public float Evaluate(float t)
        {
            switch (easeType)
            {
                case EaseType.InQuad: return t * t;
                case EaseType.OutQuad: return 1f - (1f - t) * (1f - t);
                case EaseType.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case EaseType.InCubic: return t * t * t;
                case EaseType.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case EaseType.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                case EaseType.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case EaseType.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case EaseType.InOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
                default: return t;
            }
        }
    }

    /// <summary>A tweened value as a mixer reads it.</summary>
    public abstract partial class ReadOnlyTweenParameter<T>
    {
        public bool active;

        public abstract T Evaluate(object binding, float t);
    }

    [Serializable]
    public partial class Vector3TweenParameter : ReadOnlyTweenParameter<Vector3>
    {
        public Vector3 startValue;
        public Vector3 endValue;
        public EaseParameter ease;
        /// <summary>Tween from the binding's value captured by SetInitialValue instead of startValue.</summary>
        public bool useInitialValue;

        [NonSerialized] Dictionary<object, Vector3> initialValues;

        public void SetInitialValue(object binding, Vector3 value) => (initialValues ??= new Dictionary<object, Vector3>())[binding] = value;

        public override Vector3 Evaluate(object binding, float t)
        {
            var start = startValue;
            if (useInitialValue && initialValues != null && binding != null) initialValues.TryGetValue(binding, out start);
            return Vector3.LerpUnclamped(start, endValue, ease.Evaluate(t));
        }
    }

    public partial class Vector3ValueMixer
    {
        public bool HasValue { get; private set; }
        public Vector3 Value { get; private set; }

        public void Blend(Vector3 value, float weight)
        {
            Value += value * weight;
            HasValue = true;
        }

        public void TryBlend(ReadOnlyTweenParameter<Vector3> parameter, object binding, float progress, float weight)
        {
            if (parameter != null && parameter.active) Blend(parameter.Evaluate(binding, progress), weight);
        }

        public void TryApplyAndClear<TBinding>(TBinding binding, Action<Vector3, TBinding> setter)
        {
            if (HasValue) setter(Value, binding);
            Clear();
        }

        public void Clear()
        {
            Value = Vector3.zero;
            HasValue = false;
        }
    }

    /// <summary>A clip whose playable runs a copy of its serialized behaviour template.</summary>
    [Serializable]
    public abstract partial class TweenAnimationClip<TBehaviour> : PlayableAsset where TBehaviour : PlayableBehaviour, new()
    {
        [SerializeField] TBehaviour behaviour = new TBehaviour();

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => ScriptPlayable<TBehaviour>.Create(graph, behaviour);
    }
}
