/*
 * Linear remapping of a value from one range onto another.
 */
namespace TALNENIX
{
    public static class TALNENIXMaths
    {
        /// <summary>
        ///     (source: https://forum.unity.com/threads/re-map-a-number-from-one-range-to-another.119437/#post-2728351)
        /// </summary>
        public static float Remap(float x, float A, float B, float C, float D)
        {
            // Remap(5, 0, 10, 100, 200) = 100 + 0.5 × 100 = 150; inputs outside A..B extrapolate,
            // and A equal to B divides by zero.
            return C + (x - A) / (B - A) * (D - C);
        }
    }
}
