// Stand-in for Unity.Mathematics.math: the functions the navigation package and the game call.
using System;

namespace Unity.Mathematics
{
    public static partial class math
    {
        public const float EPSILON = 1.1920929E-07f;
        const float FLT_MIN_NORMAL = 1.17549435E-38f;

        public static float abs(float x) => MathF.Abs(x);
        /// <summary>
        /// MathF.Min and MathF.Max return NaN when either argument is NaN. Unity.Mathematics
        /// returns the first argument when only the second is NaN. clamp and saturate below inherit
        /// this difference.
        /// </summary>
        public static float min(float a, float b) => MathF.Min(a, b);
        public static float max(float a, float b) => MathF.Max(a, b);
        public static int clamp(int x, int a, int b) => Math.Max(a, Math.Min(b, x));
        public static float clamp(float x, float a, float b) => MathF.Max(a, MathF.Min(b, x));
        public static float saturate(float x) => clamp(x, 0f, 1f);
        public static float floor(float x) => MathF.Floor(x);
        public static float sqrt(float x) => MathF.Sqrt(x);
        public static float atan2(float y, float x) => MathF.Atan2(y, x);
        public static float lerp(float a, float b, float t) => a + t * (b - a);
        public static float3 lerp(float3 a, float3 b, float t) => a + t * (b - a);

        public static float dot(float2 a, float2 b) => a.x * b.x + a.y * b.y;
        public static float dot(float3 a, float3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float dot(float4 a, float4 b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        public static float lengthsq(float2 v) => dot(v, v);
        public static float lengthsq(float3 v) => dot(v, v);
        public static float length(float2 v) => MathF.Sqrt(dot(v, v));
        public static float length(float3 v) => MathF.Sqrt(dot(v, v));
        public static float distance(float3 a, float3 b) => length(b - a);
        public static float distancesq(float3 a, float3 b) => lengthsq(b - a);

        public static float2 normalizesafe(float2 v, float2 defaultvalue = default)
        {
            float len = dot(v, v);
            return len > FLT_MIN_NORMAL ? v * (1f / MathF.Sqrt(len)) : defaultvalue;
        }

        public static float3 normalizesafe(float3 v, float3 defaultvalue = default)
        {
            float len = dot(v, v);
            return len > FLT_MIN_NORMAL ? v * (1f / MathF.Sqrt(len)) : defaultvalue;
        }

        public static bool3 isfinite(float3 v) => new bool3(float.IsFinite(v.x), float.IsFinite(v.y), float.IsFinite(v.z));
        public static bool all(bool3 b) => b.x && b.y && b.z;
        public static bool any(bool3 b) => b.x || b.y || b.z;

        public static float3 up() => new float3(0f, 1f, 0f);
        public static float3 down() => new float3(0f, -1f, 0f);
        public static float3 forward() => new float3(0f, 0f, 1f);

        public static float4 mul(float4x4 m, float4 v) => m.c0 * v.x + m.c1 * v.y + m.c2 * v.z + m.c3 * v.w;

        public static quaternion mul(quaternion a, quaternion b)
        {
            float4 p = a.value, q = b.value;
            return new quaternion(
                p.w * q.x + p.x * q.w + p.y * q.z - p.z * q.y,
                p.w * q.y - p.x * q.z + p.y * q.w + p.z * q.x,
                p.w * q.z + p.x * q.y - p.y * q.x + p.z * q.w,
                p.w * q.w - p.x * q.x - p.y * q.y - p.z * q.z);
        }

        public static quaternion slerp(quaternion a, quaternion b, float t)
        {
            float4 p = a.value, q = b.value;
            float d = dot(p, q);
            if (d < 0f) { d = -d; q = -q; }
            float4 r;
            if (d < 0.9995f)
            {
                float angle = MathF.Acos(d);
                float s = 1f / MathF.Sqrt(1f - d * d);
                r = p * (MathF.Sin(angle * (1f - t)) * s) + q * (MathF.Sin(angle * t) * s);
            }
            else
            {
                r = p * (1f - t) + q * t;
                r = r * (1f / MathF.Sqrt(dot(r, r)));
            }
            return new quaternion(r);
        }

        /// <summary>Inverse by Gauss-Jordan elimination with partial pivoting.</summary>
        public static float4x4 inverse(float4x4 m)
        {
            // The inverse is worked in double and rounded back to float, so results can differ in
            // the last bits from Unity.Mathematics, which computes the inverse in float from
            // cofactors.
            var a = new double[4, 8];
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++) a[r, c] = m[r, c];
                a[r, 4 + r] = 1;
            }
            for (int c = 0; c < 4; c++)
            {
                int pivot = c;
                for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[pivot, c])) pivot = r;
                for (int k = 0; k < 8; k++) (a[c, k], a[pivot, k]) = (a[pivot, k], a[c, k]);
                double div = a[c, c];
                for (int k = 0; k < 8; k++) a[c, k] /= div;
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r, c];
                    for (int k = 0; k < 8; k++) a[r, k] -= f * a[c, k];
                }
            }
            float4 Col(int c) => new float4((float)a[0, 4 + c], (float)a[1, 4 + c], (float)a[2, 4 + c], (float)a[3, 4 + c]);
            return new float4x4(Col(0), Col(1), Col(2), Col(3));
        }
    }
}
