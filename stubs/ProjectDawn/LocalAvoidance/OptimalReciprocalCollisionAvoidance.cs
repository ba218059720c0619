// Stand-in for the Agents Navigation package's ORCA solver (ProjectDawn.LocalAvoidance.RVO): optimal
// reciprocal collision avoidance as published by van den Berg et al. (the RVO2 method) for moving
// circular obstacles in a plane. Copies of a solver share its obstacles, as the native one shares its
// buffers.
using System;
using System.Collections.Generic;
using Unity.Mathematics;

namespace ProjectDawn.LocalAvoidance.RVO
{
    public partial struct OptimalReciprocalCollisionAvoidance : IDisposable
    {
        struct Line
        {
            public float2 Point;
            public float2 Direction;
        }

        struct Obstacle
        {
            public float2 Position;
            public float2 Velocity;
            public float Radius;
        }

        const float Epsilon = 1e-5f;

        readonly float2 position;
        readonly float2 velocity;
        readonly float2 desiredVelocity;
        readonly float maxObstacles;
        readonly float maxSpeed;
        readonly float neighbourRadius;
        readonly float agentRadius;
        readonly float timeHorizon;
        List<Obstacle> obstacles;

        /// <param name="maxObstacles">the most obstacles taken into account (the nearest ones)</param>
        /// <param name="radius">obstacles farther than this (between edges) are left out</param>
        /// <param name="agentRadius">the agent's own radius</param>
        /// <param name="timeHorizon">how far ahead, in seconds, collisions are avoided</param>
        /// <param name="obstacleTimeHorizon">the same for static obstacles, which this solver does not take</param>
        public OptimalReciprocalCollisionAvoidance(float2 position, float2 velocity, float2 desiredVelocity, float maxObstacles, float maxSpeed,
            float radius, float agentRadius, float timeHorizon, float obstacleTimeHorizon)
        {
            this.position = position;
            this.velocity = velocity;
            this.desiredVelocity = desiredVelocity;
            this.maxObstacles = maxObstacles;
            this.maxSpeed = maxSpeed;
            neighbourRadius = radius;
            this.agentRadius = agentRadius;
            this.timeHorizon = timeHorizon;
            obstacles = new List<Obstacle>();
        }

        /// <summary>Adds another agent: its position, velocity and radius.</summary>
        public void InsertObstacle(float2 obstaclePosition, float2 obstacleVelocity, float radius)
        {
            if (math.length(obstaclePosition - position) - radius - agentRadius > neighbourRadius) return;
            obstacles.Add(new Obstacle { Position = obstaclePosition, Velocity = obstacleVelocity, Radius = radius });
        }

        /// <summary>The velocity nearest the desired one that avoids every obstacle for the time horizon (dt: the step, for overlaps).</summary>
        public bool GetDesiredVelocity(float dt, out float2 result)
        {
            var self = position;
            obstacles.Sort((a, b) => math.lengthsq(a.Position - self).CompareTo(math.lengthsq(b.Position - self)));
            if (obstacles.Count > maxObstacles) obstacles.RemoveRange((int)maxObstacles, obstacles.Count - (int)maxObstacles);

            var lines = new List<Line>();
            float invHorizon = 1f / timeHorizon;
            foreach (var o in obstacles)
            {
                float2 relPos = o.Position - position;
                float2 relVel = velocity - o.Velocity;
                float distSq = math.lengthsq(relPos);
                float r = agentRadius + o.Radius;
                float rSq = r * r;
                float2 u;
                var line = new Line();
                if (distSq > rSq)
                {
                    float2 w = relVel - invHorizon * relPos;
                    float wLenSq = math.lengthsq(w);
                    float dot1 = math.dot(w, relPos);
                    if (dot1 < 0f && dot1 * dot1 > rSq * wLenSq)
                    {
                        // Nearest to the cut-off circle of the velocity obstacle.
                        float wLen = math.sqrt(wLenSq);
                        float2 unitW = w / wLen;
                        line.Direction = new float2(unitW.y, -unitW.x);
                        u = (r * invHorizon - wLen) * unitW;
                    }
                    else
                    {
                        // Nearest to one of its legs.
                        float leg = math.sqrt(distSq - rSq);
                        if (Det(relPos, w) > 0f)
                            line.Direction = new float2(relPos.x * leg - relPos.y * r, relPos.x * r + relPos.y * leg) / distSq;
                        else
                            line.Direction = -new float2(relPos.x * leg + relPos.y * r, -relPos.x * r + relPos.y * leg) / distSq;
                        u = math.dot(relVel, line.Direction) * line.Direction - relVel;
                    }
                }
                else
                {
                    // Already overlapping: get apart within this step.
                    float invStep = 1f / dt;
                    float2 w = relVel - invStep * relPos;
                    float wLen = math.length(w);
                    float2 unitW = wLen > 0f ? w / wLen : new float2(0f, 1f);
                    line.Direction = new float2(unitW.y, -unitW.x);
                    u = (r * invStep - wLen) * unitW;
                }
                // Each side takes half of the avoidance.
                line.Point = velocity + 0.5f * u;
                lines.Add(line);
            }

            result = default;
            int failed = LinearProgram2(lines, maxSpeed, desiredVelocity, false, ref result);
            if (failed < lines.Count) LinearProgram3(lines, failed, maxSpeed, ref result);
            return true;
        }

        /// <summary>
        /// This only empties the obstacle list, which copies of the solver share, so disposing one
        /// copy clears them all. The package's solver frees its native buffers instead.
        /// </summary>
        public void Dispose() => obstacles?.Clear();

        static float Det(float2 a, float2 b) => a.x * b.y - a.y * b.x;

        static bool LinearProgram1(List<Line> lines, int lineNo, float radius, float2 optVelocity, bool directionOpt, ref float2 result)
        {
            var line = lines[lineNo];
            float dot = math.dot(line.Point, line.Direction);
            float discriminant = dot * dot + radius * radius - math.lengthsq(line.Point);
            if (discriminant < 0f) return false;
            float sqrtDisc = math.sqrt(discriminant);
            float tLeft = -dot - sqrtDisc;
            float tRight = -dot + sqrtDisc;
            for (int i = 0; i < lineNo; i++)
            {
                float denominator = Det(line.Direction, lines[i].Direction);
                float numerator = Det(lines[i].Direction, line.Point - lines[i].Point);
                if (math.abs(denominator) <= Epsilon)
                {
                    if (numerator < 0f) return false;
                    continue;
                }
                float t = numerator / denominator;
                if (denominator >= 0f) tRight = math.min(tRight, t);
                else tLeft = math.max(tLeft, t);
                if (tLeft > tRight) return false;
            }
            if (directionOpt)
                result = line.Point + (math.dot(optVelocity, line.Direction) > 0f ? tRight : tLeft) * line.Direction;
            else
                result = line.Point + math.clamp(math.dot(line.Direction, optVelocity - line.Point), tLeft, tRight) * line.Direction;
            return true;
        }

        static int LinearProgram2(List<Line> lines, float radius, float2 optVelocity, bool directionOpt, ref float2 result)
        {
            if (directionOpt) result = optVelocity * radius;
            else if (math.lengthsq(optVelocity) > radius * radius) result = math.normalizesafe(optVelocity) * radius;
            else result = optVelocity;
            for (int i = 0; i < lines.Count; i++)
            {
                if (Det(lines[i].Direction, lines[i].Point - result) <= 0f) continue;
                var kept = result;
                if (!LinearProgram1(lines, i, radius, optVelocity, directionOpt, ref result))
                {
                    result = kept;
                    return i;
                }
            }
            return lines.Count;
        }

        static void LinearProgram3(List<Line> lines, int beginLine, float radius, ref float2 result)
        {
            float distance = 0f;
            for (int i = beginLine; i < lines.Count; i++)
            {
                if (Det(lines[i].Direction, lines[i].Point - result) <= distance) continue;
                var projected = new List<Line>();
                for (int j = 0; j < i; j++)
                {
                    var line = new Line();
                    float determinant = Det(lines[i].Direction, lines[j].Direction);
                    if (math.abs(determinant) <= Epsilon)
                    {
                        if (math.dot(lines[i].Direction, lines[j].Direction) > 0f) continue;
                        line.Point = 0.5f * (lines[i].Point + lines[j].Point);
                    }
                    else
                    {
                        line.Point = lines[i].Point + Det(lines[j].Direction, lines[i].Point - lines[j].Point) / determinant * lines[i].Direction;
                    }
                    line.Direction = math.normalizesafe(lines[j].Direction - lines[i].Direction);
                    projected.Add(line);
                }
                var kept = result;
                if (LinearProgram2(projected, radius, new float2(-lines[i].Direction.y, lines[i].Direction.x), true, ref result) < projected.Count)
                    result = kept;
                distance = Det(lines[i].Direction, lines[i].Point - result);
            }
        }
    }
}
