/*
 * Maps level progress in [0,1] to a multiplier that runs from 1 up to maxValue along a chosen
 * curve shape. AutoFill writes one curve key per level.
 */
using TALNENIX.Common;
using UnityEngine;

namespace Dradaria.Extensions
{
    public static class AnimationCurveExtensions
    {
        public static float CalculateCurveValue(float progress, float maxValue, AnimationCurveType curveType)
        {
            switch (curveType)
            {
                case AnimationCurveType.Linear:
                    return Mathf.Lerp(1, maxValue, progress);

                case AnimationCurveType.Exponential:
                    // Example with maxValue 3 and progress 0.5: Exponential gives 1+2*0.25=1.5,
                    // Logarithmic gives about 2.48, Diminishing gives 1+2*0.75=2.5.
                    return 1 + ((maxValue - 1) * Mathf.Pow(progress, 2));

                case AnimationCurveType.Logarithmic:
                    return 1 + ((maxValue - 1) * Mathf.Log10(1 + (9 * progress)));

                case AnimationCurveType.Diminishing:
                    return 1 + ((maxValue - 1) * (1 - Mathf.Pow(1 - progress, 2)));

                case AnimationCurveType.Sigmoid:
                    // Centred at 0.5 with steepness 10, so the ends only approach 1 and maxValue.
                    // At progress 0 the factor is about 0.0067.
                    float sigmoidValue = 1 / (1 + Mathf.Exp(-10 * (progress - 0.5f)));

                    return 1 + ((maxValue - 1) * sigmoidValue);

                default:
                    return Mathf.Lerp(1, maxValue, progress);
            }
        }

        public static void AutoFill(this AnimationCurve curve, int maxLevel, float maxValue, AnimationCurveType curveType)
        {
            curve.ClearKeys();

            for (int level = 1; level <= maxLevel; level++)
            {
                // Level 1 maps to progress 0 and maxLevel maps to 1; with maxLevel 5, level 3
                // gives 0.5. When maxLevel is 1, the float division is 0/0, which is NaN.
                float value = CalculateCurveValue(progress: (float)(level - 1) / (maxLevel - 1), maxValue, curveType);

                curve.AddKey(level, value);
            }
        }
    }
}
