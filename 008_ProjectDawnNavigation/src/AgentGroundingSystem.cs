/*
 * Each frame, runs a three-step job chain on agents that have grounding and shape data. First it
 * builds downward raycasts, then it runs them in a batch, then it passes the hits to a collision
 * job. Command and hit arrays are per-frame allocations sized to the entity count. Both jobs use
 * the entity's index in the query, so entry i in each array belongs to the same agent.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Ground floater follows the ground.
    /// </summary>
    [BurstCompile]
    [UpdateInGroup(typeof(AgentDisplacementSystemGroup))]
    [RequireMatchingQueriesForUpdate]
    public partial struct AgentGroundingSystem : ISystem
    {
        EntityQuery m_Query;

        [BurstCompile]
        public void OnCreate(ref SystemState state)
        {
            // The query needs write access to the transform because the raycast job moves agents
            // along the gravity direction.
            m_Query = SystemAPI.QueryBuilder().WithAll<Agent, AgentGrounding, AgentShape>().WithAllRW<LocalTransform>().Build();
            state.RequireForUpdate(m_Query);
        }

        public void OnUpdate(ref SystemState state)
        {
            var entityCount = m_Query.CalculateEntityCount();

            // Both arrays come from the world update allocator, so they need no explicit dispose
            // and are only valid during this update.
            var commands = CollectionHelper.CreateNativeArray<RaycastCommand>(entityCount, state.WorldUpdateAllocator);
            var hits = CollectionHelper.CreateNativeArray<RaycastHit>(entityCount, state.WorldUpdateAllocator);
            state.Dependency = new AgentGravityRaycastJob
            {
                RaycastCommands = commands,
                DeltaTime = state.WorldUnmanaged.Time.DeltaTime,
                Gravity = Physics.gravity.y
            }.ScheduleParallel(m_Query, state.Dependency);
            // Each batch job handles at least 32 commands and stores at most one hit per command,
            // which matches the hit array holding one element per entity.
            state.Dependency = RaycastCommand.ScheduleBatch(commands, hits, 32, 1, state.Dependency);
            // This job depends on the batch raycast job, so it runs only after every hit has been
            // written.
            state.Dependency = new AgentGravityCollisionJob
            {
                RaycastHits = hits,
            }.ScheduleParallel(m_Query, state.Dependency);
        }
    }
}
