/*
 * Keeps each agent's stored nav mesh location in step with its transform, run in parallel after
 * collider resolution. The job moves the location from where it was toward the agent's current
 * position, can snap the position back onto the mesh, rescales velocity to match, and advances the
 * path node buffer.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using ProjectDawn.LocalAvoidance;
using UnityEngine.Experimental.AI;

namespace ProjectDawn.Navigation
{
    [UpdateInGroup(typeof(AgentDisplacementSystemGroup))]
    [UpdateAfter(typeof(AgentColliderSystem))]
    [BurstCompile]
    [RequireMatchingQueriesForUpdate]
    public partial struct NavMeshDisplacementSystem : ISystem
    {
        /// <inheritdoc/>
        public void OnCreate(ref SystemState state)
        {
            state.RequireForUpdate<Agent>();
        }

        /// <inheritdoc/>
        [BurstCompile]
        public void OnUpdate(ref SystemState state)
        {
            var navmesh = SystemAPI.GetSingleton<NavMeshQuerySystem.Singleton>();
            state.Dependency = new NavMeshPositionJob()
            {
                NavMesh = navmesh,
                DeltaTime = state.WorldUnmanaged.Time.DeltaTime,
            }.ScheduleParallel(state.Dependency);
            // Registers the job with the nav mesh world so it finishes before the mesh data is
            // changed.
            navmesh.World.AddDependency(state.Dependency);
        }

        [BurstCompile, WithAll(typeof(Agent))]
        partial struct NavMeshPositionJob : IJobEntity
        {
            [ReadOnly]
            public NavMeshQuerySystem.Singleton NavMesh;
            public float DeltaTime;

            public void Execute(ref DynamicBuffer<NavMeshNode> nodes, ref NavMeshPath path, ref LocalTransform transform, ref AgentBody body)
            {
                var pathStart = path.Location;
                // Agents with no valid polygon are left untouched.
                if (pathStart.polygon.IsNull())
                    return;
                    
                var pathEnd = NavMesh.MoveLocation(pathStart, transform.Position, path.AreaMask);

                // Grounded.XZ snaps only the horizontal axes and keeps the agent's own height.
                if (path.Grounded != Grounded.None)
                {
                    if (path.Grounded == Grounded.XZ)
                        transform.Position.xz = ((float3)pathEnd.position).xz;
                    else
                        transform.Position = pathEnd.position;

                    var distanceSpeed = math.distance(pathStart.position, pathEnd.position) / DeltaTime;
                    var agentSpeed = math.length(body.Velocity);
                    // At dt 0.02 with agent speed 3, a 0.1 move (5/s) keeps speed 3 but turns it
                    // along the move. A 0.04 move (2/s) sets velocity to 2/s. With zero delta time
                    // and no move, 0/0 is NaN, so velocity stays unchanged.
                    if (distanceSpeed > agentSpeed)
                        body.Velocity = math.normalizesafe(pathEnd.position - pathStart.position) * agentSpeed;
                    else if (DeltaTime > 0)
                        body.Velocity = (float3)(pathEnd.position - pathStart.position) / DeltaTime;
                }

                NavMesh.ProgressPath(ref nodes, pathStart.polygon, pathEnd.polygon);

                // The new location becomes next frame's start.
                path.Location = pathEnd;
            }
        }
    }
}
