/*
 * Publishes where the first active hero GameObject stands into a dedicated ECS entity each
 * initialization frame, so ECS code can read a hero target without touching GameObjects. OnCreate
 * makes that entity already marked inactive, OnUpdate overwrites it from the hero references or
 * resets it to inactive, and OnDestroy removes it.
 */
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;

namespace TALNENIX.World
{
    /// <summary>
    /// Manages HeroTargetSingleton entity state by checking HeroGameObjectReference.
    /// Runs in InitializationSystemGroup.
    /// </summary>
    [UpdateInGroup(typeof(InitializationSystemGroup))]
    public partial class HeroTargetSyncSystem : SystemBase
    {
        private Entity singletonEntity;
        
        protected override void OnCreate()
        {
            // Updates run only while some entity has DungeonECSTag, but the target entity is
            // created immediately either way.
            RequireForUpdate<DungeonECSTag>();

            singletonEntity = EntityManager.CreateEntity(typeof(HeroTargetSingleton));
            EntityManager.SetComponentData(singletonEntity, new HeroTargetSingleton { IsActive = false });
        }

        protected override void OnUpdate()
        {
            if (!SystemAPI.Exists(singletonEntity))
            {
                return;
            }

            bool heroFound = false;

            // Query all hero entities with HeroGameObjectReference
            foreach (var heroRef in SystemAPI.Query<RefRO<HeroGameObjectReference>>())
            {
                var transform = heroRef.ValueRO.Transform.Value;
                
                // Unity objects compare equal to null once destroyed, so stale references are
                // skipped along with heroes that are hidden in the hierarchy.
                if (transform != null && transform.gameObject.activeInHierarchy)
                {
                    SystemAPI.SetComponent(singletonEntity, new HeroTargetSingleton
                    {
                        Position = transform.position,
                        IsActive = true
                    });
                    heroFound = true;
                    // Only the first qualifying hero is written; with several, query order decides
                    // which one.
                    break;
                }
            }

            // If no hero found, mark as inactive
            if (!heroFound)
            {
                // Position falls back to its default here, so readers must check IsActive before
                // trusting it.
                SystemAPI.SetComponent(singletonEntity, new HeroTargetSingleton
                {
                    IsActive = false
                });
            }
        }

        protected override void OnDestroy()
        {
            if (SystemAPI.Exists(singletonEntity))
            {
                EntityManager.DestroyEntity(singletonEntity);
            }
        }
    }
}
