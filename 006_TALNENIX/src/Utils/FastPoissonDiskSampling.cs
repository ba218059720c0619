/*
 * Generates random points in the box between two corners, no two closer than minimumDistance
 * except possibly the end corner. A background grid speeds the neighbour checks, and an active
 * list holds the points that may still spawn neighbours.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Bridson's fast Poisson disk sampling: points at least minimumDistance apart filling a
    /// rectangle, each new point tried up to iterationPerPoint times around an active one.
    /// </summary>
    public static class FastPoissonDiskSampling
    {
        /// <summary>
        /// Samples the rectangle spanned by start and end. The list begins with start, then end.
        /// </summary>
        public static List<Vector2> SamplingWithStartEnd(Vector2 start, Vector2 end, float minimumDistance, int iterationPerPoint)
        {
            var min = Vector2.Min(start, end);
            var max = Vector2.Max(start, end);
            // A cell side of d/√2 makes a cell's diagonal d, so a cell holds at most one point;
            // with d = 2, cells are about 1.414 wide.
            float cellSize = minimumDistance / Mathf.Sqrt(2f);
            // The +1 keeps a point on the max edge inside the grid: width 10 with cell 1.414 gives
            // ceil(7.07) + 1 = 9 columns, and x = 10 maps to column 7.
            int cols = Mathf.Max(1, Mathf.CeilToInt((max.x - min.x) / cellSize) + 1);
            int rows = Mathf.Max(1, Mathf.CeilToInt((max.y - min.y) / cellSize) + 1);
            var grid = new int[cols, rows];
            for (int x = 0; x < cols; x++)
                for (int y = 0; y < rows; y++)
                    grid[x, y] = -1;

            var points = new List<Vector2>();
            var active = new List<int>();

            void Add(Vector2 p)
            {
                points.Add(p);
                active.Add(points.Count - 1);
                grid[(int)((p.x - min.x) / cellSize), (int)((p.y - min.y) / cellSize)] = points.Count - 1;
            }

            bool IsFar(Vector2 p)
            {
                int cx = (int)((p.x - min.x) / cellSize);
                int cy = (int)((p.y - min.y) / cellSize);
                // Searching two cells each way covers every cell within distance d, since a cell
                // is narrower than d.
                for (int x = Mathf.Max(0, cx - 2); x <= Mathf.Min(cols - 1, cx + 2); x++)
                    for (int y = Mathf.Max(0, cy - 2); y <= Mathf.Min(rows - 1, cy + 2); y++)
                        if (grid[x, y] >= 0 && (points[grid[x, y]] - p).sqrMagnitude < minimumDistance * minimumDistance)
                            return false;
                return true;
            }

            Add(start);
            // An end too close to start is still returned second, but it never enters the grid or
            // active list, so later points are not checked against it.
            if (IsFar(end)) Add(end);
            else points.Add(end);

            while (active.Count > 0)
            {
                int activeIndex = Random.Range(0, active.Count);
                var center = points[active[activeIndex]];
                bool found = false;
                for (int i = 0; i < iterationPerPoint; i++)
                {
                    float angle = Random.Range(0f, Mathf.PI * 2f);
                    // Candidates lie in the ring from d to 2d around the chosen active point.
                    float radius = Random.Range(minimumDistance, minimumDistance * 2f);
                    var candidate = center + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
                    if (candidate.x < min.x || candidate.x > max.x || candidate.y < min.y || candidate.y > max.y)
                        continue;
                    if (!IsFar(candidate))
                        continue;
                    Add(candidate);
                    found = true;
                    break;
                }
                // A point that fails all its tries is retired, and the loop ends when none are
                // left.
                if (!found)
                    active.RemoveAt(activeIndex);
            }

            return points;
        }
    }
}
