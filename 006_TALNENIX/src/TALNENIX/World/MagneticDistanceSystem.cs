/*
 * Each simulation frame, a parallel Burst job writes every active magnetic item's squared distance
 * to the hero into its MagneticDistance component.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;

namespace TALNENIX.World
{
    [BurstCompile]
    [UpdateInGroup(typeof(SimulationSystemGroup))]
    public partial struct MagneticDistanceSystem : ISystem
    {
        public void OnCreate(ref SystemState state)
        {
            // The system skips its updates until a DungeonECSTag entity exists.
            state.RequireForUpdate<DungeonECSTag>();
        }
        
        public void OnUpdate(ref SystemState state)
        {
            // With no hero singleton or an inactive hero, the stored distances keep their old
            // values.
            if (!SystemAPI.TryGetSingleton<HeroTargetSingleton>(out var hero) || !hero.IsActive)
                return;
            
            var calculateJob = new CalculateDistanceJob
            {
                HeroPosition = hero.Position,
            };
            
            state.Dependency = calculateJob.ScheduleParallel(state.Dependency);
        }
        
        [BurstCompile]
        partial struct CalculateDistanceJob : IJobEntity
        {
            public float3 HeroPosition;
            
            public void Execute(ref MagneticDistance distance, in LocalTransform transform, in MagneticItem item)
            {
                // Inactive items keep whatever distance they last had.
                if (!item.IsActive)
                    return;
                
                // The squared distance avoids a square root. For an item at (3,0,4) and the hero
                // at the origin it is 25, so compare it against the radius squared.
                distance.SqrDistanceToHero = math.distancesq(transform.Position,HeroPosition);
            }
        }
    }
}
