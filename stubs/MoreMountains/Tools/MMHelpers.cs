// Stand-in for MoreMountains.Tools helpers the project calls: tweens (MMTween, MMTweenType), debug
// logging and raycasts (MMDebug), fades and waits as coroutines (MMFade, MMCoroutine), colours,
// dice, layer tests, spawn-around positions, and the extension methods on GameObject, Transform,
// Vector2, LayerMask, arrays and Animator.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace MoreMountains.Tools
{
    public static partial class MMTween
    {
        /// <summary>
        /// Only four curves exist here; the library's MMTweenCurve lists many more, such as the
        /// quadratic and sine ones.
        /// </summary>
        public enum MMTweenCurve { LinearTween, EaseInCubic, EaseOutCubic, EaseInOutCubic }

        public static float Evaluate(float t, MMTweenCurve curve)
        {
            switch (curve)
            {
                case MMTweenCurve.EaseInCubic: return t * t * t;
                case MMTweenCurve.EaseOutCubic: return EaseOutCubic(t);
                case MMTweenCurve.EaseInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
                default: return t;
            }
        }

        public static float EaseOutCubic(float t) => 1f - Mathf.Pow(1f - t, 3f);
    }

    [Serializable]
    public partial class MMTweenType
    {
        public MMTween.MMTweenCurve MMTweenCurve;

        public MMTweenType(MMTween.MMTweenCurve newCurve) { MMTweenCurve = newCurve; }

        public float Evaluate(float t) => MMTween.Evaluate(t, MMTweenCurve);
    }

    public static partial class MMDebug
    {
        public static void DebugLogTime(string message) => Debug.Log($"[{Time.time:F2}] {message}");

        /// <summary>
        /// The colour and drawGizmo arguments are ignored, so no debug ray is ever drawn; the
        /// library draws one when drawGizmo is true.
        /// </summary>
        public static RaycastHit2D RayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, Color color, bool drawGizmo = false) =>
            Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }

    public static partial class MMFade
    {
        public static IEnumerator FadeCanvasGroup(CanvasGroup target, float duration, float targetAlpha, bool unscaled = true)
        {
            if (target == null) return Fade(0f, true, null);
            float start = target.alpha;
            return Fade(duration, unscaled, t => target.alpha = Mathf.Lerp(start, targetAlpha, t));
        }

        public static IEnumerator FadeText(Text target, float duration, Color color, bool unscaled = true)
        {
            if (target == null) return Fade(0f, true, null);
            Color start = target.color;
            return Fade(duration, unscaled, t => target.color = Color.Lerp(start, color, t));
        }

        /// <summary>Applies the progress (0 to 1) each frame over the duration, ending at 1.</summary>
        static IEnumerator Fade(float duration, bool unscaled, Action<float> apply)
        {
            for (float t = 0f; t < duration; t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime)
            {
                apply(t / duration);
                yield return null;
            }
            apply?.Invoke(1f);
        }
    }

    public static partial class MMCoroutine
    {
        public static IEnumerator WaitFor(float seconds)
        {
            for (float t = 0f; t < seconds; t += Time.deltaTime) yield return null;
        }

        public static IEnumerator WaitForUnscaled(float seconds)
        {
            for (float t = 0f; t < seconds; t += Time.unscaledDeltaTime) yield return null;
        }
    }

    public static partial class MMColors
    {
        public static readonly Color Gold = new Color32(255, 215, 0, 255);
        public static readonly Color Green = new Color32(0, 128, 0, 255);
        public static readonly Color GreenYellow = new Color32(173, 255, 47, 255);
        public static readonly Color Red = new Color32(255, 0, 0, 255);
    }

    public static partial class MMMaths
    {
        /// <summary>A throw of a die with the given number of sides: 1 to numberOfSides.</summary>
        public static int RollADice(int numberOfSides) => Random.Range(1, numberOfSides + 1);
    }

    public static partial class MMLayers
    {
        public static bool LayerInLayerMask(int layer, LayerMask layerMask) => ((1 << layer) & layerMask) != 0;

        public static bool MMLayerInLayerMask(this int layer, LayerMask layerMask) => LayerInLayerMask(layer, layerMask);

        public static bool MMContains(this LayerMask mask, GameObject gameObject) => LayerInLayerMask(gameObject.layer, mask);
    }

    [Serializable]
    public partial class MMSpawnAroundProperties
    {
        public float MinimumRadius = 1f;
        public float MaximumRadius = 2f;
    }

    public static partial class MMSpawnAround
    {
        /// <summary>A random point on the XY plane between the minimum and maximum radius around the origin.</summary>
        public static Vector3 SpawnAroundPosition(MMSpawnAroundProperties properties, Vector3 origin)
        {
            float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
            float radius = Random.Range(properties.MinimumRadius, properties.MaximumRadius);
            return origin + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * radius;
        }
    }

    public static partial class MMGameObjectExtensions
    {
        public static T MMGetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        public static void ChangeLayersRecursively(this Transform transform, int layer)
        {
            transform.gameObject.layer = layer;
            foreach (Transform child in transform) child.ChangeLayersRecursively(layer);
        }

        public static Vector2 MMRotate(this Vector2 vector, float angleInDegrees)
        {
            float sin = Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), cos = Mathf.Cos(angleInDegrees * Mathf.Deg2Rad);
            return new Vector2(cos * vector.x - sin * vector.y, sin * vector.x + cos * vector.y);
        }

        public static T MMRandomValue<T>(this IList<T> list) => list[Random.Range(0, list.Count)];
    }

    public static partial class MMAnimatorExtensions
    {
        /// <summary>The stand-in Animator has no controller asset, so any parameter counts as declared unless it
        /// was already set with another type.</summary>
        public static bool MMHasParameterOfType(this Animator self, string name, AnimatorControllerParameterType type)
        {
            if (self == null || string.IsNullOrEmpty(name)) return false;
            foreach (var p in self.parameters)
                if (p.name == name) return p.type == type;
            // The library returns false here, for a name it does not find among the parameters.
            return true;
        }

        public static void AddAnimatorParameterIfExists(this Animator animator, string parameterName, out int parameter, AnimatorControllerParameterType type, HashSet<int> parameterList)
        {
            parameter = string.IsNullOrEmpty(parameterName) ? -1 : Animator.StringToHash(parameterName);
            if (parameter != -1 && animator.MMHasParameterOfType(parameterName, type)) parameterList.Add(parameter);
        }

        public static bool UpdateAnimatorBool(this Animator animator, int parameter, bool value, HashSet<int> parameterList, bool performSanityCheck = true)
        {
            if (animator == null || performSanityCheck && !parameterList.Contains(parameter)) return false;
            animator.SetBool(parameter, value);
            return true;
        }

        public static void UpdateAnimatorBool(this Animator animator, string parameterName, bool value)
        {
            if (animator != null) animator.SetBool(parameterName, value);
        }

        public static bool UpdateAnimatorFloat(this Animator animator, int parameter, float value, HashSet<int> parameterList, bool performSanityCheck = true)
        {
            if (animator == null || performSanityCheck && !parameterList.Contains(parameter)) return false;
            animator.SetFloat(parameter, value);
            return true;
        }
    }
}

/// <summary>MMGetComponentNoAlloc is reachable from files that do not import MoreMountains.Tools, so it sits in the
/// global namespace.</summary>
public static partial class MMGetComponentNoAllocExtensions
{
    public static T MMGetComponentNoAlloc<T>(this UnityEngine.GameObject gameObject) where T : UnityEngine.Component => gameObject.GetComponent<T>();
}
