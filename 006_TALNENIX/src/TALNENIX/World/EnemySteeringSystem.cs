/*
 * Each frame, after EnemyTargetingSystem, a parallel job turns every enemy AgentBody's destination
 * into a unit-length seek force and a remaining distance, or zeroes both when the body is stopped.
 * The system runs only while a DungeonECSTag entity exists, and only for entities carrying
 * EnemySteering, AgentBody, PushableEntity, EnemyFrozenState and LocalTransform.
 */
using UnityEngine;
using Unity.Entities;
using Unity.Burst;
using Unity.Mathematics;
using Unity.Collections;
using ProjectDawn.Navigation;
using Unity.Transforms;

namespace TALNENIX.World
{
    /// <summary>
    /// Applies per-enemy steering to the ProjectDawn AgentBody after targeting settles.
    /// </summary>
    [BurstCompile]
    [RequireMatchingQueriesForUpdate]
    [UpdateInGroup(typeof(AgentSeekingSystemGroup))]
    [UpdateAfter(typeof(EnemyTargetingSystem))]
    public partial struct EnemySteeringSystem : ISystem
    {
        [BurstCompile]
        public void OnUpdate(ref SystemState state)
        {
            // Chaining onto state.Dependency makes this job wait for earlier jobs writing
            // AgentBody in the same frame, including the targeting job.
            state.Dependency = new EnemySteeringJob
            {
            }.ScheduleParallel(state.Dependency);
        }

        public void OnCreate(ref SystemState state)
        {
            // Without a DungeonECSTag entity the system skips its update entirely.
            state.RequireForUpdate<DungeonECSTag>();
        }

        public void OnDestroy(ref SystemState state)
        {
        }

        [BurstCompile]
        [WithAll(typeof(EnemySteering))]
        private partial struct EnemySteeringJob : IJobEntity
        {
            void Execute(
                ref AgentBody body,
                [ReadOnly] in PushableEntity pushable,
                [ReadOnly] in EnemyFrozenState frozenState,
                [ReadOnly] in LocalTransform transform)
            {
                // For example, destination (3,0,4) with position at the origin gives delta (3,0,4)
                // and distance 5.
                float3 prevDelta = body.Destination - transform.Position;
                float prevDist = math.length(prevDelta);
                if (body.IsStopped)
                {
                    // Snapping the destination to the current position keeps a stopped agent from
                    // resuming toward a stale point unless targeting assigns a new one.
                    body.Destination = transform.Position;
                    body.Force = float3.zero;
                    body.RemainingDistance = 0;
                    return;
                }

                // Normal seek steering
                float3 delta = prevDist > math.EPSILON ? prevDelta / prevDist : float3.zero;
                body.Force = delta;
                body.RemainingDistance = prevDist;
            }
        }
    }
}
