/*
 * Curve shape choices from Linear at 0 through Sigmoid at 4.
 */
namespace TALNENIX.Common
{
    [System.Serializable]
    public enum AnimationCurveType
    {
        Linear,
        Exponential,
        Logarithmic,
        Diminishing,
        Sigmoid,
    }
}
