/*
 * Pushes each agent away from nearby overlapping agents by adding a separation vector to its
 * AgentBody.Force. The system schedules one parallel job per update, fed by the spatial
 * partitioning singleton. For each agent, the job picks a cylinder or circle query from the shape
 * type. The spatial query then calls that query struct's Execute once per neighbour it finds, and
 * Execute sums push-away vectors and a hit count. Cylinders separate on the XZ plane and require
 * vertical overlap, while circles separate on the XY plane.
 */
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using ProjectDawn.Navigation;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Calculates avoidance force from nearby agents ensuring seperation.
    /// </summary>
    [BurstCompile]
    [RequireMatchingQueriesForUpdate]
    [UpdateInGroup(typeof(AgentForceSystemGroup))]
    public partial struct AgentSeparationSystem : ISystem
    {
        /// <inheritdoc/>
        public void OnCreate(ref SystemState state)
        {
            // Keeps the system idle until at least one entity has an AgentSeparation component.
            state.RequireForUpdate<AgentSeparation>();
        }

        /// <inheritdoc/>
        [BurstCompile]
        public void OnUpdate(ref SystemState state)
        {
            // GetSingleton fails unless exactly one spatial partitioning singleton exists, so the
            // partitioning system must have created it first.
            var spatial = SystemAPI.GetSingleton<AgentSpatialPartitioningSystem.Singleton>();
            var job = new AgentSeparationJob
            {
                Spatial = spatial,
            };
            // Chaining onto state.Dependency makes the job run after earlier scheduled jobs that
            // touch the same data.
            state.Dependency = job.ScheduleParallel(state.Dependency);
        }

        [BurstCompile]
        [WithAll(typeof(Agent))]
        partial struct AgentSeparationJob : IJobEntity
        {
            /// <summary>
            /// Requirement to properly declare dependencies with other systems.
            /// </summary>
            [ReadOnly]
            public AgentSpatialPartitioningSystem.Singleton Spatial;

            /// <summary>
            /// Cylinder agent separation query.
            /// </summary>
            struct CylindersSeperation : ISpatialQueryEntity
            {
                /// <inheritdoc cref="AgentBody"/>
                public Entity Entity;
                /// <inheritdoc cref="AgentBody"/>
                public AgentBody Body;
                /// <inheritdoc cref="AgentShape"/>
                public AgentShape Shape;
                /// <inheritdoc cref="AgentSeparation"/>
                public AgentSeparation Separation;
                /// <inheritdoc cref="LocalTransform"/>
                public LocalTransform Transform;
                /// <summary>
                /// The radius of query.
                /// </summary>
                public float Radius;
                /// <summary>
                /// Accumulates seperation forces.
                /// </summary>
                public float3 Force;
                /// <summary>
                /// Accumulates force weights.
                /// </summary>
                public float Weight;

                /// <inheritdoc/>
                public void Execute(Entity otherEntity, AgentBody otherBody, AgentShape otherShape, LocalTransform otherTransform)
                {
                    // Horizontal offset pointing from the neighbour towards this agent, so the
                    // accumulated force pushes away from it.
                    float2 delta = Transform.Position.xz - otherTransform.Position.xz;
                    float distance = math.length(delta);
                    float radius = Radius + otherShape.Radius;
                    // Radius is this agent's query radius plus the neighbour's shape radius.
                    // Neighbours beyond that distance are skipped, and so is the agent itself,
                    // since the query can return it.
                    if (distance > radius || Entity == otherEntity)
                        return;

                    float halfLength = Shape.Height * 0.5f;
                    float otherHalfLength = otherShape.Height * 0.5f;
                    // Compares vertical centres, taking Position.y as the cylinder's base. For
                    // example, heights 2 and 2 at y 0 and 3 give centres 1 and 4, a gap of 3 > 2,
                    // so the pair is ignored.
                    float distanceY = math.abs(Transform.Position.y + halfLength - (otherTransform.Position.y + otherHalfLength));
                    if (distanceY > halfLength + otherHalfLength)
                        return;

                    // Strength falls linearly from 1 at contact to 0 at the combined radius. For
                    // example, radius 2 at distance 0.5 gives 0.75. normalizesafe yields zero for
                    // coincident agents, so they add no push.
                    float2 separation = math.normalizesafe(delta) * ((radius - distance) / radius);
                    Force += new float3(separation.x, 0, separation.y);
                    // Weight only counts contributing neighbours and serves as a gate. The force
                    // is not divided by it, so pushes from many neighbours add up.
                    Weight += 1;
                }
            }

            /// <summary>
            /// Circle agent separation query.
            /// </summary>
            struct CirclesSeperation : ISpatialQueryEntity
            {
                /// <inheritdoc cref="AgentBody"/>
                public Entity Entity;
                /// <inheritdoc cref="AgentBody"/>
                public AgentBody Body;
                /// <inheritdoc cref="AgentShape"/>
                public AgentShape Shape;
                /// <inheritdoc cref="AgentSeparation"/>
                public AgentSeparation Separation;
                /// <inheritdoc cref="LocalTransform"/>
                public LocalTransform Transform;
                /// <summary>
                /// The radius of query.
                /// </summary>
                public float Radius;
                /// <summary>
                /// Accumulates seperation forces.
                /// </summary>
                public float2 Force;
                /// <summary>
                /// Accumulates force weights.
                /// </summary>
                public float Weight;

                /// <inheritdoc/>
                public void Execute(Entity otherEntity, AgentBody otherBody, AgentShape otherShape, LocalTransform otherTransform)
                {
                    // Circles lie in the XY plane, so the offset ignores z.
                    float2 delta = Transform.Position.xy - otherTransform.Position.xy;
                    float distance = math.length(delta);
                    float radius = Radius + otherShape.Radius;
                    if (distance > radius || Entity == otherEntity)
                        return;

                    Force += math.normalizesafe(delta) * ((radius - distance) / radius);
                    Weight += 1;
                }
            }

            public void Execute(
                Entity                  entity,
                ref AgentBody           body,
                in AgentSeparation      separation,
                in AgentShape           shape,
                in LocalTransform       transform)
            {
                // The query always reaches at least the body's own radius, even if the separation
                // radius is smaller.
                var radius = math.max(shape.Radius, separation.Radius);
                if (shape.Type == ShapeType.Cylinder)
                {
                    var query = new CylindersSeperation
                    {
                        Entity = entity,
                        Body = body,
                        Shape = shape,
                        Separation = separation,
                        Transform = transform,
                        Radius = radius
                    };
                    // Only agents on separation.Layers are visited, and shape.Height bounds the
                    // cylinder vertically.
                    Spatial.QueryCylinder(transform.Position, radius, shape.Height, Spatial.QueryCapacity, ref query, separation.Layers);
                    
                    // Apply seperation
                    if (query.Weight > 0)
                    {
                        // The summed push is scaled by separation.Weight and added on top of
                        // forces from other systems. Its y is zero, so vertical force is
                        // unchanged.
                        body.Force += query.Force * separation.Weight;
                    }
                }
                else
                {
                    var query = new CirclesSeperation
                    {
                        Entity = entity,
                        Body = body,
                        Shape = shape,
                        Separation = separation,
                        Transform = transform,
                        Radius = radius
                    };
                    Spatial.QueryCircle(transform.Position, radius, Spatial.QueryCapacity, ref query, separation.Layers);
                    
                    // Apply seperation
                    if (query.Weight > 0)
                    {
                        // Only the xy components of the body force change, leaving z untouched for
                        // circle agents.
                        body.Force.xy += query.Force * separation.Weight;
                    }
                }
            }
        }
    }
}
