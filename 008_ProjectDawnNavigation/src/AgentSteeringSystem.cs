/*
 * For each entity with AgentSteering, a parallel job points the body's force straight at its
 * destination and stores the straight-line distance left, leaving stopped bodies untouched.
 */
using System;
using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;

namespace ProjectDawn.Navigation
{
    [RequireMatchingQueriesForUpdate]
    [UpdateInGroup(typeof(AgentSteeringSystemGroup))]
    [BurstCompile]
    [Obsolete("AgentSteeringSystem is deprecated, please use AgentSeekingSystem!", false)]

    public partial struct AgentSteeringSystem : ISystem
    {
        /// <inheritdoc/>
        public void OnCreate(ref SystemState state)
        {
            // The system is skipped while no entity has an AgentSteering component.
            state.RequireForUpdate<AgentSteering>();
        }

        /// <inheritdoc/>
        [BurstCompile]
        public void OnUpdate(ref SystemState state)
        {
            // Chaining onto state.Dependency makes the job wait for earlier jobs that touch these
            // components.
            state.Dependency = new AgentSteeringJob().ScheduleParallel(state.Dependency);
        }

        [BurstCompile]
        private partial struct AgentSteeringJob : IJobEntity
        {
            public void Execute(ref AgentBody body, in AgentSteering steering, in LocalTransform transform)
            {
                // Stopped bodies keep their previous Force and RemainingDistance.
                if (body.IsStopped)
                    return;
                var offset = body.Destination - transform.Position;
                float distance = math.length(offset);
                // Near the destination the zero vector avoids dividing by zero; for example, an
                // offset of (3,0,4) gives distance 5 and direction (0.6,0,0.8).
                var dir = distance > math.EPSILON ? offset / distance : float3.zero;
                body.Force = dir;
                body.RemainingDistance = distance;
            }
        }
    }
}
