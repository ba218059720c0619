/*
 * Each frame, while the hero target singleton is active, a parallel job sets every enemy
 * AgentBody's destination from its EnemyTarget and clears IsStopped. Hero-type targets chase the
 * hero's position, Custom-type targets use their own CustomPosition, and any other type leaves the
 * body untouched. EnemySteeringSystem orders itself after this system and turns the destination
 * into a force.
 */
using UnityEngine;
using Unity.Entities;
using Unity.Burst;
using Unity.Mathematics;
using Unity.Collections;
using ProjectDawn.Navigation;

namespace TALNENIX.World
{
    /// <summary>
    /// Parallelized system to assign target destinations to all enemies efficiently using Burst and standard ECS jobs.
    /// </summary>
    [BurstCompile]
    [UpdateInGroup(typeof(AgentSeekingSystemGroup))]
    public partial struct EnemyTargetingSystem : ISystem
    {
        public void OnCreate(ref SystemState state)
        {
            state.RequireForUpdate<DungeonECSTag>();
            // GetSingleton in OnUpdate throws if no such entity exists, so the system waits until
            // one does.
            state.RequireForUpdate<HeroTargetSingleton>();
        }

        [BurstCompile]
        public void OnUpdate(ref SystemState state)
        {
            var targetSingleton = SystemAPI.GetSingleton<HeroTargetSingleton>();
            // When the hero is inactive no job is scheduled, so destinations and IsStopped keep
            // their last values.
            if (!targetSingleton.IsActive) return;

            float3 heroPos = targetSingleton.Position;

            new EnemyTargetingJob
            {
                HeroPosition = heroPos
            }.ScheduleParallel();
        }

        [BurstCompile]
        private partial struct EnemyTargetingJob : IJobEntity
        {
            public float3 HeroPosition;

            void Execute(ref AgentBody body, [ReadOnly] in EnemyTarget target)
            {
                if (target.Type == EnemyTargetType.Hero)
                {
                    // The destination is rewritten only when it is more than 0.01 units off, so a
                    // hero that moved just 0.005 leaves it unchanged.
                    if (math.distance(body.Destination, HeroPosition) > 0.01f)
                    {
                        body.Destination = HeroPosition;
                    }
                    // IsStopped is cleared every frame for Hero and Custom targets, undoing any
                    // stop set earlier.
                    body.IsStopped = false;
                }
                else if (target.Type == EnemyTargetType.Custom)
                {
                    if (math.distance(body.Destination, target.CustomPosition) > 0.01f)
                    {
                        body.Destination = target.CustomPosition;
                    }
                    body.IsStopped = false;
                }
            }
        }
    }
}
