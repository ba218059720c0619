/*
 * Steers flock members by blending each one's current AgentBody force with a pull toward the
 * group's average position and the group's average direction. Each update schedules one job, after
 * FlockGroupSystem, that reads data on each flock group entity and writes results to member
 * entities through lookups.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Transforms;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Applies force based on flock group using Cohesion and Alignment.
    /// </summary>
    [RequireMatchingQueriesForUpdate]
    [UpdateInGroup(typeof(AgentForceSystemGroup))]
    [UpdateAfter(typeof(FlockGroupSystem))]
    public partial struct AgentFlockSystem : ISystem
    {
        void ISystem.OnUpdate(ref SystemState state)
        {
            // Scheduled as one job rather than in parallel, since writes go through a lookup to
            // member entities, not to the iterated entity.
            state.Dependency = new AgentFlockJob
            {
                BodyFromEntity = SystemAPI.GetComponentLookup<AgentBody>(false),
                TranslationFromEntity = SystemAPI.GetComponentLookup<LocalTransform>(true)
            }.Schedule(state.Dependency);
        }

        [WithAll(typeof(FlockGroup))]
        [WithAll(typeof(FlockEntity))]
        partial struct AgentFlockJob : IJobEntity
        {
            public ComponentLookup<AgentBody> BodyFromEntity;
            [ReadOnly]
            public ComponentLookup<LocalTransform> TranslationFromEntity;

            public void Execute(in FlockGroup group, in DynamicBuffer<FlockEntity> flock)
            {
                for (int i = 0; i < flock.Length; ++i)
                {
                    var entity = flock[i].Value;
                    // Members lacking either component are skipped, keeping their force unchanged.
                    if (BodyFromEntity.TryGetComponent(entity, out var body) &&
                        TranslationFromEntity.TryGetComponent(entity, out var translation))
                    {
                        float3 cohesion = math.normalizesafe(group.AveragePositions - translation.Position);
                        float3 alignment = group.AverageDirection;
                        // Example: Cohesion 0.3 and Alignment 0.2 give weights 0.5, so the blend
                        // is half the old force, 0.3 toward the center and 0.2 along the average
                        // direction.
                        float weights = 1 - (group.Cohesion + group.Alignment);
                        float3 force = body.Force * weights + cohesion * group.Cohesion + alignment * group.Alignment;
                        // Result is unit length; normalizesafe yields zero for a zero vector.
                        body.Force = math.normalizesafe(force);
                        BodyFromEntity[entity] = body;
                    }
                }
            }
        }
    }
}
