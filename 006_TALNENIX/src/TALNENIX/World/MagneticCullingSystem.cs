/*
 * Limits how many magnetic items carry the MagneticVisible tag: only active items within the
 * configured radius of the hero, capped at the nearest MaxRenderCount, keep or gain the tag, and
 * every other item loses it. Four jobs are chained through state.Dependency. A parallel pass
 * buckets active items into a 2D grid keyed by x/y cells, and a single-threaded pass scans the
 * cells covering the hero's circle and picks the nearest items. A third job copies that pick into
 * a hash set, and a parallel pass compares each item's current tag with the set and records add or
 * remove commands. The temporary containers are disposed against the final job handle.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Transforms;

namespace TALNENIX.World
{
    [UpdateInGroup(typeof(PresentationSystemGroup))]
    [UpdateBefore(typeof(MagneticSyncSystem))] // 确保在同步位置之前运行剔除逻辑
    public partial struct MagneticCullingSystem : ISystem
    {
        /// <summary>
        /// Drives both the grid build and the apply pass, so its entities are the ones whose tag
        /// gets reconciled.
        /// </summary>
        private EntityQuery itemQuery;
        /// <summary>
        /// Used only for the bulk tag removal when the limit values are zero or negative.
        /// </summary>
        private EntityQuery visibleQuery;

        // 空间网格大小，建议与单次查询半径相近
        private const float CELL_SIZE = 20f;

        public void OnCreate(ref SystemState state)
        {
            // The system does not update at all unless a DungeonECSTag entity exists.
            state.RequireForUpdate<DungeonECSTag>();
            itemQuery = state.GetEntityQuery(typeof(MagneticItem), typeof(LocalTransform));
            visibleQuery = state.GetEntityQuery(typeof(MagneticItem), typeof(MagneticVisible));
        }

        public void OnUpdate(ref SystemState state)
        {
            // 1. 获取配置
            if (!SystemAPI.HasSingleton<MagneticConfigSingleton>()) return;
            var config = SystemAPI.GetSingleton<MagneticConfigSingleton>();
            // When the limit is switched off, existing tags are left as they are rather than
            // cleared.
            if (!config.EnableMagneticLimit) return;

            // 2. 获取英雄位置
            if (!SystemAPI.TryGetSingleton<HeroTargetSingleton>(out var heroTarget) || !heroTarget.IsActive)
                return;

            int maxRenderCount = config.MaxRenderCount;
            float renderRadius = config.RenderDiameter; // 使用配置中的直径作为半径

            // Covers zero or negative limits; clearing goes through the command buffer, so tags
            // disappear only when that buffer plays back.
            if (maxRenderCount <= 0 || renderRadius <= 0)
            {
                // 配置禁用时，清理所有现存带有 mark 的实体
                var ecbCleanup = SystemAPI.GetSingleton<BeginPresentationEntityCommandBufferSystem.Singleton>()
                    .CreateCommandBuffer(state.WorldUnmanaged);
                // The query-based removal strips the tag from every entity that matches
                // visibleQuery at playback time.
                ecbCleanup.RemoveComponent<MagneticVisible>(visibleQuery);
                return;
            }

            // The count includes inactive items, which the build job skips, so the map capacity is
            // an upper bound; the parallel writer cannot grow the map, so room for every queried
            // entity is reserved up front.
            int entityCount = itemQuery.CalculateEntityCount();
            if (entityCount == 0) return;

            // ==========================================================
            // Phase 1: 构建空间哈希网格 (NativeParallelMultiHashMap)
            // ==========================================================
            var spatialMap = new NativeParallelMultiHashMap<int2, EntityDistance>(entityCount, Allocator.TempJob);

            var buildMapJob = new BuildSpatialMapJob
            {
                CellSize = CELL_SIZE,
                SpatialMap = spatialMap.AsParallelWriter()
            };
            // Runs in parallel over itemQuery and writes only through the parallel writer.
            state.Dependency = buildMapJob.Schedule(itemQuery, state.Dependency);

            // ==========================================================
            // Phase 2: 空间查询与距离计算 (NativeList)
            // ==========================================================
            var visibleEntities = new NativeList<Entity>(maxRenderCount, Allocator.TempJob);

            var cullJob = new CullAndSortJob
            {
                SpatialMap = spatialMap,
                HeroPosition = heroTarget.Position,
                Radius = renderRadius,
                MaxCount = maxRenderCount,
                CellSize = CELL_SIZE,
                VisibleEntities = visibleEntities
            };
            // Scheduled as a single-threaded job because it appends to one list and sorts it.
            state.Dependency = cullJob.Schedule(state.Dependency);

            // ==========================================================
            // Phase 3: 集合化差异容器与命令下发
            // (为规避 C# 结构化不可变迭代器在 Burst 中报错，构建 NativeParallelHashSet 以供随机访问)
            // ==========================================================
            var visibleSet = new NativeParallelHashSet<Entity>(maxRenderCount, Allocator.TempJob);

            var fillSetJob = new FillVisibleSetJob
            {
                InputList = visibleEntities.AsDeferredJobArray(),
                OutputSet = visibleSet
            };
            state.Dependency = fillSetJob.Schedule(state.Dependency);

            // ==========================================================
            // Phase 4: 实体位移 和 Mark 增删
            // ==========================================================
            var ecbSingleton = SystemAPI.GetSingleton<BeginPresentationEntityCommandBufferSystem.Singleton>();
            var ecb = ecbSingleton.CreateCommandBuffer(state.WorldUnmanaged);
            var ecbParallel = ecb.AsParallelWriter();

            var applyJob = new ApplyVisibilityJob
            {
                VisibleSet = visibleSet,
                CurrentVisibleLookup = SystemAPI.GetComponentLookup<MagneticVisible>(true),
                EntityLookup = SystemAPI.GetEntityStorageInfoLookup(),
                Ecb = ecbParallel
            };

            // Iterates all items, not just grid hits, so items outside the radius, over the cap or
            // inactive are found and lose their tag.
            state.Dependency = applyJob.Schedule(itemQuery, state.Dependency);

            // 清理资源
            spatialMap.Dispose(state.Dependency);
            // Disposal is scheduled after the whole job chain, so no job reads freed memory.
            visibleEntities.Dispose(state.Dependency);
            visibleSet.Dispose(state.Dependency);
        }

        // ==========================================================
        // Job Definitions
        // ==========================================================

        private struct EntityDistance
        {
            public Entity Entity;
            public float3 Position;
            /// <summary>
            /// Stays 0 in the map; the cull job sets it only on its local copy of each candidate.
            /// </summary>
            public float SqrDistance;
        }

        /// <summary>
        /// Orders by squared distance in ascending order, so after sorting the nearest candidates
        /// come first.
        /// </summary>
        private struct EntityDistanceComparer : System.Collections.Generic.IComparer<EntityDistance>
        {
            public int Compare(EntityDistance x, EntityDistance y)
            {
                return x.SqrDistance.CompareTo(y.SqrDistance);
            }
        }

        [BurstCompile]
        private partial struct BuildSpatialMapJob : IJobEntity
        {
            public float CellSize;
            public NativeParallelMultiHashMap<int2, EntityDistance>.ParallelWriter SpatialMap;

            // Execute for each entity with the components
            void Execute(Entity entity, in LocalTransform transform, in MagneticItem item)
            {
                // Inactive items never enter the grid, so they never reach the visible set and are
                // untagged by the apply pass.
                if (!item.IsActive) return;

                // Floor rather than truncation keeps negative coordinates in their own cell: x =
                // -3 gives floor(-0.15) = -1, not 0, so cells -1 and 0 stay distinct.
                var cellX = (int)math.floor(transform.Position.x / CellSize);
                var cellY = (int)math.floor(transform.Position.y / CellSize);

                var cell = new int2(cellX, cellY);
                var data = new EntityDistance
                {
                    Entity = entity,
                    Position = transform.Position,
                    SqrDistance = 0 // 后续计算
                };

                SpatialMap.Add(cell, data);
            }
        }

        [BurstCompile]
        private struct CullAndSortJob : IJob
        {
            [ReadOnly] public NativeParallelMultiHashMap<int2, EntityDistance> SpatialMap;
            public float3 HeroPosition;
            public float Radius;
            public int MaxCount;
            public float CellSize;

            public NativeList<Entity> VisibleEntities;

            public void Execute()
            {
                // 计算影响范围内的网格边界
                int minCellX = (int)math.floor((HeroPosition.x - Radius) / CellSize);
                // Example: hero at (25, -5) with radius 20 and cell size 20 gives x cells
                // floor(5/20)=0 to floor(45/20)=2 and y cells floor(-25/20)=-2 to floor(15/20)=0,
                // a 3x3 block that covers the whole circle.
                int maxCellX = (int)math.floor((HeroPosition.x + Radius) / CellSize);
                int minCellY = (int)math.floor((HeroPosition.y - Radius) / CellSize);
                int maxCellY = (int)math.floor((HeroPosition.y + Radius) / CellSize);

                // 预估候选集合大小
                var candidates = new NativeList<EntityDistance>(MaxCount * 2, Allocator.Temp);
                // Comparing squared values avoids a square root per item; the cell block is
                // square, so the corner items are filtered out here.
                float sqrRadius = Radius * Radius;

                for (int x = minCellX; x <= maxCellX; x++)
                {
                    for (int y = minCellY; y <= maxCellY; y++)
                    {
                        var cell = new int2(x, y);
                        // Empty cells have no first value and are skipped; otherwise the iterator
                        // walks every item stored under that cell.
                        if (SpatialMap.TryGetFirstValue(cell, out var current, out var iterator))
                        {
                            do
                            {
                                float distSq = math.distancesq(current.Position, HeroPosition);

                                // 粗筛：距离必须在范围内
                                if (distSq <= sqrRadius)
                                {
                                    // current is a local copy, so setting the distance does not
                                    // change the map.
                                    current.SqrDistance = distSq;
                                    candidates.Add(current);
                                }
                            } while (SpatialMap.TryGetNextValue(out current, ref iterator));
                        }
                    }
                }

                // Sorting happens only when the cap is exceeded; otherwise every candidate is kept
                // in grid scan order.
                if (candidates.Length > MaxCount)
                {
                    candidates.Sort(new EntityDistanceComparer());
                    for (int i = 0; i < MaxCount; i++)
                    {
                        VisibleEntities.Add(candidates[i].Entity);
                    }
                }
                else
                {
                    for (int i = 0; i < candidates.Length; i++)
                    {
                        VisibleEntities.Add(candidates[i].Entity);
                    }
                }
            }
        }

        [BurstCompile]
        private struct FillVisibleSetJob : IJob
        {
            [ReadOnly] public NativeArray<Entity> InputList;
            public NativeParallelHashSet<Entity> OutputSet;

            public void Execute()
            {
                for (int i = 0; i < InputList.Length; i++)
                {
                    // The set gives the apply job constant-time membership checks instead of
                    // scanning the list for each entity.
                    OutputSet.Add(InputList[i]);
                }
            }
        }

        [BurstCompile]
        private partial struct ApplyVisibilityJob : IJobEntity
        {
            [ReadOnly] public NativeParallelHashSet<Entity> VisibleSet;
            [ReadOnly] public ComponentLookup<MagneticVisible> CurrentVisibleLookup;
            [ReadOnly] public EntityStorageInfoLookup EntityLookup;

            public EntityCommandBuffer.ParallelWriter Ecb;

            private void Execute(Entity entity, [EntityIndexInQuery] int sortKey, in MagneticItem item)
            {
                // 判断实体是否真正存在。
                bool isAlive = EntityLookup.Exists(entity);
                // Entities that no longer exist are skipped, so no command targets them.
                if (!isAlive) return;

                bool shouldBeVisible = VisibleSet.Contains(entity);
                // The lookup is read-only and shows tags as they were before this update's
                // commands play back.
                bool isCurrentlyVisible = CurrentVisibleLookup.HasComponent(entity);

                if (shouldBeVisible && !isCurrentlyVisible)
                {
                    // Commands are issued only when the state changes, and the query index as sort
                    // key gives a deterministic playback order across threads.
                    Ecb.AddComponent<MagneticVisible>(sortKey, entity);
                }
                else if (!shouldBeVisible && isCurrentlyVisible)
                {
                    Ecb.RemoveComponent<MagneticVisible>(sortKey, entity);
                }
            }
        }
    }
}
