using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Scripting;
using UnityEngine.SceneManagement;

using static Unity.Mathematics.math;

namespace ProjectDawn.Navigation
{
    public class GeometryUtils
    {
        /// <summary>
        /// Calculates closest points on segment PQ and segment AB.
        /// This function is suitable for segment - segment intersections.
        /// </summary>
        public static bool SegmentSegmentCPA(out float3 c0, out float3 c1, float3 p0, float3 p1, float3 q0, float3 q1)
        {
            float3 u = p1 - p0;
            float3 v = q1 - q0;
            float3 w = p0 - q0;

            float a = dot(u, u);    // squared length of P
            float b = dot(u, v);
            float c = dot(v, v);    // squared length of Q
            float d = dot(u, w);
            float e = dot(v, w);
            // D equals |u|²|v|² - (u·v)², which is zero when the segments are parallel or either
            // one has zero length.
            float D = a * c - b * b;   // always >= 0

            // compute the line parameters of the two closest points
            float sc, tc;
            if (D == 0.0f)
            {
                // the lines are almost parallel
                sc = 0.0f;
                tc = d / b;
            }
            else
            {
                sc = (b * e - c * d) / D;
                tc = (a * e - b * d) / D;
            }

            // get the two closest points
            c0 = lerp(p0, p1, sc);
            // sc and tc are not clamped, so c0 and c1 lie on the lines through the segments.
            c1 = lerp(q0, q1, tc);
            // Returns false for the parallel case, where c0 is simply p0.
            return D != 0.0f;
        }

        /// <summary>
        /// Calculates the closest point on segment from -> to to the point.
        /// </summary>
        public static float3 ClosestPointOnSegment(float3 from, float3 to, float3 point)
        {
            float3 direction = to - from;

            float lengthSquared = lengthsq(direction);
            // A degenerate segment has no direction to project onto, so its start is returned.
            if (lengthSquared < EPSILON)
                return from;

            float length = dot(point - from, direction) / lengthSquared;
            // Clamps onto the segment: from (0,0,0), to (2,0,0), point (3,1,0) gives 6/4 = 1.5,
            // clamped to 1, so the result is (2,0,0).
            length = saturate(length);

            return from + length * direction;
        }
    }
}
