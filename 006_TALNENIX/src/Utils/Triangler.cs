/*
 * This builds a Delaunay-style triangulation of a point set. It first adds a large triangle
 * enclosing every point, then inserts the points one at a time. For each point it deletes the
 * triangles whose circumcircle holds it and refills the hole with triangles fanned from the hole's
 * boundary edges to the new point. Triangles touching the enclosing triangle's corners are then
 * dropped, and the rest are flattened into an index array.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Three indices into the working points array.
    /// </summary>
    internal struct Triangle
    {
        public int p1;
        public int p2;
        public int p3;

        public Triangle(int point1, int point2, int point3)
        {
            p1 = point1;
            p2 = point2;
            p3 = point3;
        }
    }

    internal class Edge
    {
        public int p1;
        public int p2;

        public Edge(int point1, int point2)
        {
            p1 = point1;
            p2 = point2;
        }

        /// <summary>
        /// Direction is ignored, so an edge shared by two deleted triangles matches itself when it
        /// was listed in opposite order.
        /// </summary>
        public bool Equals(Edge other)
        {
            return (p1 == other.p2 && p2 == other.p1) || (p1 == other.p1 && p2 == other.p2);
        }
    }

    public static class Triangulator
    {
        /// <summary>
        /// This finds the circumcentre where the perpendicular bisectors of p1-p2 and p2-p3 meet.
        /// It returns true when p lies on or inside that circle, comparing squared distances.
        /// </summary>
        private static bool TriangulatePolygonSubFunc_InCircle(Vector2 p, Vector2 p1, Vector2 p2, Vector2 p3)
        {
            // When both edges are horizontal the three points are collinear and there is no
            // circle.
            if (Mathf.Abs(p1.y - p2.y) < float.Epsilon && Mathf.Abs(p2.y - p3.y) < float.Epsilon)
                return false;

            float xc, yc, m1, m2, mx1, mx2, my1, my2, xdiff, ydiff;

            // A horizontal p1-p2 has a vertical bisector at its midpoint x. For (0,0), (2,0),
            // (0,2) this gives m2 = 1, xc = 1 and yc = 1, with radius squared 2 measured to p2.
            if (Mathf.Abs(p2.y - p1.y) < float.Epsilon)
            {
                m2 = -(p3.x - p2.x) / (p3.y - p2.y);
                mx2 = (p2.x + p3.x) * 0.5f;
                my2 = (p2.y + p3.y) * 0.5f;
                xc = (p2.x + p1.x) * 0.5f;
                yc = m2 * (xc - mx2) + my2;
            }
            else if (Mathf.Abs(p3.y - p2.y) < float.Epsilon)
            {
                m1 = -(p2.x - p1.x) / (p2.y - p1.y);
                mx1 = (p1.x + p2.x) * 0.5f;
                my1 = (p1.y + p2.y) * 0.5f;
                xc = (p3.x + p2.x) * 0.5f;
                yc = m1 * (xc - mx1) + my1;
            }
            else
            {
                m1 = -(p2.x - p1.x) / (p2.y - p1.y);
                m2 = -(p3.x - p2.x) / (p3.y - p2.y);
                mx1 = (p1.x + p2.x) * 0.5f;
                mx2 = (p2.x + p3.x) * 0.5f;
                my1 = (p1.y + p2.y) * 0.5f;
                my2 = (p2.y + p3.y) * 0.5f;
                // This is where the two bisector lines intersect.
                xc = (m1 * mx1 - m2 * mx2 + my2 - my1) / (m1 - m2);
                yc = m1 * (xc - mx1) + my1;
            }

            xdiff = p2.x - xc;
            ydiff = p2.y - yc;
            float rsqr = xdiff * xdiff + ydiff * ydiff;

            xdiff = p.x - xc;
            ydiff = p.y - yc;

            float sa = xdiff * xdiff + ydiff * ydiff;

            if (sa <= rsqr)
                return true;

            return false;
        }

        /// <summary>
        /// At least one vertex is required, since the bounds start from vertices[0].
        /// </summary>
        public static int[] TriangulatePolygon(Vector2[] vertices)
        {
            int pointNum = vertices.Length;

            //max,min
            float xMax = vertices[0].x;
            float yMax = vertices[0].y;
            float xMin = xMax;
            float yMin = yMax;
            for (int pi = 1; pi < pointNum; pi++)
            {
                if (vertices[pi].x < xMin)
                    xMin = vertices[pi].x;
                else if (vertices[pi].x > xMax)
                    xMax = vertices[pi].x;
                if (vertices[pi].y < yMin)
                    yMin = vertices[pi].y;
                else if (vertices[pi].y > yMax)
                    yMax = vertices[pi].y;
            }

            float dx = xMax - xMin;
            float dy = yMax - yMin;
            float dmax = (dx > dy) ? dx : dy;
            float xMid = (xMax + xMin) * 0.5f;
            float yMid = (yMax + yMin) * 0.5f;

            Vector2[] points = new Vector2[pointNum + 3];
            for (int pi = 0; pi < pointNum; pi++)
            {
                points[pi] = vertices[pi];
            }

            // The enclosing triangle takes indices pointNum to pointNum+2. For points spanning
            // 0..10 on both axes, the midpoint is 5 and dmax is 10, giving corners (-15,-5),
            // (5,25) and (25,-5).
            points[pointNum] = new Vector2(xMid - 2.0f * dmax, yMid - dmax);
            points[pointNum + 1] = new Vector2(xMid, yMid + 2.0f * dmax);
            points[pointNum + 2] = new Vector2(xMid + 2.0f * dmax, yMid - dmax);

            List<Triangle> v_triangles = new List<Triangle>();

            v_triangles.Add(new Triangle(pointNum, pointNum + 1, pointNum + 2));

            for (int pi = 0; pi < pointNum; pi++)
            {
                List<Edge> v_edges = new List<Edge>();
                // The edges of every triangle whose circumcircle contains the new point are
                // collected before that triangle is removed.
                for (int ti = 0; ti < v_triangles.Count; ti++)
                {
                    if (TriangulatePolygonSubFunc_InCircle(points[pi], points[v_triangles[ti].p1],
                            points[v_triangles[ti].p2], points[v_triangles[ti].p3]))
                    {
                        v_edges.Add(new Edge(v_triangles[ti].p1, v_triangles[ti].p2));
                        v_edges.Add(new Edge(v_triangles[ti].p2, v_triangles[ti].p3));
                        v_edges.Add(new Edge(v_triangles[ti].p3, v_triangles[ti].p1));
                        v_triangles.RemoveAt(ti);
                        ti--; //지워진 트라이앵글 다음 트라앵글을 검사
                    }
                }

                if (pi < pointNum)
                {
                    // Edges listed twice lie inside the hole, so both copies are removed, leaving
                    // only the hole's boundary.
                    for (int m = v_edges.Count - 2; m >= 0; m--)
                    {
                        for (int n = v_edges.Count - 1; n >= m + 1; n--)
                        {
                            if (v_edges[m].Equals(v_edges[n]))
                            {
                                // Removing n first keeps index m valid, because n is greater than
                                // m.
                                v_edges.RemoveAt(n);
                                v_edges.RemoveAt(m);
                                n--;
                            }
                        }
                    }

                    // Each boundary edge joined to the new point forms one replacement triangle.
                    for (int vi = 0; vi < v_edges.Count; vi++)
                        v_triangles.Add(new Triangle(v_edges[vi].p1, v_edges[vi].p2, pi));

                    v_edges.Clear();
                    v_edges = null;
                }
            }

            // Any triangle using an index of pointNum or above touches the enclosing triangle and
            // is discarded.
            for (int ti = v_triangles.Count - 1; ti >= 0; ti--)
                if (v_triangles[ti].p1 >= pointNum || v_triangles[ti].p2 >= pointNum || v_triangles[ti].p3 >= pointNum)
                    v_triangles.RemoveAt(ti);

            v_triangles.TrimExcess();



            // Each triangle contributes three consecutive indices into the caller's vertices, in
            // the order they were stored.
            int[] triIndex = new int[3 * v_triangles.Count];

            for (int triN = 0; triN < v_triangles.Count; triN++)
            {
                triIndex[3 * triN] = v_triangles[triN].p1;
                triIndex[3 * triN + 1] = v_triangles[triN].p2;
                triIndex[3 * triN + 2] = v_triangles[triN].p3;
            }

            return triIndex;
        }
    }
}
