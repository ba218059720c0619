/*
 * For each entity with a FlockGroup and a FlockEntity buffer, finds the members that are closer to
 * the group's leader than its Radius. It writes their mean position and the mean of their unit
 * velocity directions back into the group. The two component lookups are created once and then
 * refreshed every update. They are passed read-only to a job that runs in parallel over the
 * groups.
 */
using Unity.Entities;
using Unity.Transforms;
using Unity.Jobs;
using Unity.Collections;
using Unity.Burst;
using Unity.Mathematics;

namespace ProjectDawn.Navigation
{
    [RequireMatchingQueriesForUpdate]
    [UpdateInGroup(typeof(AgentForceSystemGroup))]
    [BurstCompile]
    public partial struct FlockGroupSystem : ISystem
    {
        private ComponentLookup<AgentBody> m_BodyLookup;
        private ComponentLookup<LocalTransform> m_TransformLookup;

        [BurstCompile]
        public void OnCreate(ref SystemState state)
        {
            m_BodyLookup = state.GetComponentLookup<AgentBody>(isReadOnly: true);
            m_TransformLookup = state.GetComponentLookup<LocalTransform>(isReadOnly: true);
        }

        [BurstCompile]
        public void OnUpdate(ref SystemState state)
        {
            // Lookups must be refreshed every update before they are scheduled, so the job reads
            // current component data.
            m_BodyLookup.Update(ref state);
            m_TransformLookup.Update(ref state);

            state.Dependency = new FlockGroupJob
            {
                BodyLookup = m_BodyLookup,
                TransformLookup = m_TransformLookup,
            }.ScheduleParallel(state.Dependency);
        }

        [BurstCompile]
        private partial struct FlockGroupJob : IJobEntity
        {
            [ReadOnly] public ComponentLookup<AgentBody> BodyLookup;
            [ReadOnly] public ComponentLookup<LocalTransform> TransformLookup;

            public void Execute(ref FlockGroup group, in DynamicBuffer<FlockEntity> flock)
            {
                // Without a leader position there is no centre to measure against, so the group's
                // previous averages are left unchanged.
                if (!TransformLookup.TryGetComponent(group.LeaderEntity, out var leaderTransform))
                {
                    // Leader is removed or not assigned
                    return;
                }

                var average = float3.zero;
                var averageDirection = float3.zero;
                var count = 0;
                for (int i = 0; i < flock.Length; i++)
                {
                    var entity = flock[i].Value;
                    if (BodyLookup.TryGetComponent(entity, out var body) == false)
                        continue;
                    if (TransformLookup.TryGetComponent(entity, out var transform) == false)
                        continue;
                    // The comparison is strict, so a member exactly Radius away is excluded.
                    if (math.distance(transform.Position, leaderTransform.Position) >= group.Radius)
                        continue;
                    average += transform.Position;
                    // Each member adds a unit vector, and a zero velocity adds nothing but still
                    // counts. The resulting average can therefore be shorter than one.
                    averageDirection += math.normalizesafe(body.Velocity);
                    count++;
                }

                // Resetting to zero avoids dividing by zero and keeps stale averages from
                // outlasting an empty flock.
                if (count == 0)
                {
                    group.AveragePositions = float3.zero;
                    group.AverageDirection = float3.zero;
                    return;
                }

                // For example, members at (0,0,0) and (2,0,0) moving along +x and +z give a
                // position of (1,0,0) and a direction of (0.5,0,0.5).
                group.AveragePositions = average / count;
                group.AverageDirection = averageDirection / count;
            }
        }
    }
}
