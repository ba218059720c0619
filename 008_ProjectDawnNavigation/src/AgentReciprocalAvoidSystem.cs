/*
 * For each moving agent with reciprocal avoidance, builds a reciprocal-avoidance solver from its
 * ground-plane position, velocity and preferred velocity. It then feeds the solver every nearby
 * agent found by a cylinder query on the spatial partition and writes the solved velocity back
 * into the agent's force. Agents are processed in parallel, each with its own solver.
 */
using System.Runtime.InteropServices;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using ProjectDawn.LocalAvoidance.RVO;
using Unity.Transforms;
using Unity.Mathematics;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Reciprocal avoid other agents partitioned within cylinder.
    /// </summary>
    [BurstCompile]
    [RequireMatchingQueriesForUpdate]
    [UpdateInGroup(typeof(AgentForceSystemGroup))]
    public partial struct AgentReciprocalAvoidSystem : ISystem
    {
        [BurstCompile]
        partial struct AgentReciprocalAvoidJob : IJobEntity
        {
            [ReadOnly]
            public AgentSpatialPartitioningSystem.Singleton Spatial;
            
            public float DeltaTime;
            
            struct Action : ISpatialQueryEntity
            {
                public Entity Entity;
                
                public OptimalReciprocalCollisionAvoidance Reciprocal;
                
                public void Execute(Entity entity, AgentBody body, AgentShape shape, LocalTransform transform)
                {
                    // The cylinder query also returns the querying agent, so it is skipped rather
                    // than treated as an obstacle to itself.
                    if (Entity == entity)
                        return;
                    
                    // Cylinders avoid each other on the ground plane (x, z); height is ignored.
                    Reciprocal.InsertObstacle(transform.Position.xz, body.Velocity.xz, shape.Radius);
                }
            }
            
            public void Execute(Entity entity, ref AgentBody body, [In]ref AgentShape shape, [In] ref AgentReciprocalAvoid avoid, [In] ref AgentLocomotion locomotion, [In] ref LocalTransform transform)
            {
                // Stopped agents, and agents moving slower than 0.001, keep their force unchanged.
                if (body.IsStopped)
                    return;
                
                if (math.length(body.Velocity) < 0.001f)
                    return;

                var desiredVelocity = body.Force;

                // The preferred velocity is the force scaled up by Speed, and Speed is also passed
                // as the speed limit.
                var reciprocal = new OptimalReciprocalCollisionAvoidance(
                    transform.Position.xz,
                    body.Velocity.xz,
                    desiredVelocity.xz*locomotion.Speed,
                    50,
                    locomotion.Speed,
                    avoid.Radius,
                    shape.Radius, 
                    10, 10);

                var action = new Action
                {
                    Entity = entity,
                    Reciprocal = reciprocal
                };

                // Finds agents within avoid.Radius and shape.Height of this agent on the layers in
                // avoid.Layers, calling Action.Execute for each one.
                Spatial.QueryCylinder(transform.Position, avoid.Radius, shape.Height, ref action, avoid.Layers);

                reciprocal.GetDesiredVelocity(DeltaTime, out var velocity);
                // Force is kept as a fraction of Speed: it was scaled up for the solver and is
                // scaled back here. With Speed 4 and Force (0.5, 0, 0), the preferred velocity is
                // (2, 0); a solved velocity of (1.5, 0.5) becomes Force (0.375, 0, 0.125).
                body.Force = new float3(velocity.x, 0, velocity.y) / locomotion.Speed;

                // The solver is disposed only after its velocity has been read, once per agent per
                // frame.
                reciprocal.Dispose();
            }
        }

        public void OnCreate(ref SystemState state)
        {
            state.RequireForUpdate<AgentReciprocalAvoid>();
        }

        [BurstCompile]
        public void OnUpdate(ref SystemState state)
        {
            var spatial = SystemAPI.GetSingleton<AgentSpatialPartitioningSystem.Singleton>();
            // The frame's delta time is captured when the job is scheduled and passed to the
            // solver.
            state.Dependency = new AgentReciprocalAvoidJob() { Spatial = spatial, DeltaTime = state.WorldUnmanaged.Time.DeltaTime }.ScheduleParallel(state.Dependency);
        }
    }
}
