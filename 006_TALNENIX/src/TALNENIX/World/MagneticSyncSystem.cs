/*
 * Each presentation frame, while a DungeonECSTag entity exists and MagneticManager has an
 * instance, decides which magnetic pickup entities should be picked up or start following the
 * hero, then applies those decisions to their GameObject-side scripts. The hero actor and its
 * magnetic enabler are cached. Each update copies the enabler's range and allowed type IDs into a
 * persistent native list that a Burst job reads. The job runs to completion and writes Pick or
 * Follow into each entity's command while latching state flags. The main thread then syncs
 * rendering visibility, collects and clears non-None commands, and runs them after the query loop.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TALNENIX.Manager;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;

namespace TALNENIX.World
{

    [UpdateInGroup(typeof(PresentationSystemGroup))]
    public partial class MagneticSyncSystem : SystemBase
    {
        /// <summary>
        /// Set by TryInitializeHeroCache and used as the transform that following items move
        /// toward.
        /// </summary>
        private HeroActor cachedHeroActor;
        private HeroMagneticEnabler cachedMagneticEnabler;

        /// <summary>
        /// Allocated once in OnCreate, rebuilt every update from the enabler's target IDs,
        /// read-only inside the job, and disposed in OnDestroy.
        /// </summary>
        private NativeList<int> cachedTargetIDs;

        /// <summary>
        /// Holds the commands gathered during the query so that the calls into the external scripts
        /// happen only after iteration has finished.
        /// </summary>
        private List<(MagneticCommand.CommandType command, MagneticVisual visual)> commandList;
        
        [BurstCompile]
        private partial struct MagneticDecisionJob : IJobEntity
        {
            /// <summary>
            /// Squared values are compared against SqrDistanceToHero, so no square root is needed;
            /// a pick distance of 1.5 arrives as 2.25.
            /// </summary>
            public float PickDistanceSq;
            public float MagneticRangeSq;

            [ReadOnly]
            public NativeList<int> AllowedTypeIDs;

            void Execute(
                ref MagneticCommand command,
                ref MagneticState state,
                [In] in MagneticDistance distance,
                [In] in MagneticTypeData typeData)
            {
                // Once picked, an entity is skipped for good.
                if (state.IsPicked)
                    return;

                // The pick test comes before the following test and ignores type IDs, so an item
                // that is already following still gets picked once it is close enough.
                if (distance.SqrDistanceToHero <= PickDistanceSq)
                {
                    state.IsPicked = true;
                    command.Command = MagneticCommand.CommandType.Pick;
                    return;
                }

                if (state.IsFollowing)
                    return;

                // Without a cached enabler the range is 0 and the ID list is empty, so no entity
                // starts following.
                if (distance.SqrDistanceToHero > MagneticRangeSq)
                    return;

                if (AllowedTypeIDs.Contains(typeData.TypeID))
                {
                    state.IsFollowing = true;
                    command.Command = MagneticCommand.CommandType.Follow;
                }
            }
        }

        protected override void OnCreate()
        {
            RequireForUpdate<DungeonECSTag>();
            cachedTargetIDs = new NativeList<int>(16, Allocator.Persistent);
            commandList = new List<(MagneticCommand.CommandType, MagneticVisual)>(32);
        }

        protected override void OnDestroy()
        {
            if (cachedTargetIDs.IsCreated)
                cachedTargetIDs.Dispose();
        }

        protected override void OnUpdate()
        {
            if (!MagneticManager.HasInstance)
                return;

            // 1. 缓存 Hero 及其设置
            UpdateHeroCache();

            // 2. 获取 Config
            if (!SystemAPI.TryGetSingleton<MagneticConfigSingleton>(out var config))
            {
                return;
            }

            float pickDistanceSq = config.PickDistanceSq;
            bool enableLimit = config.EnableMagneticLimit;

            // 3. 准备数据
            UpdateTargetIDsAndRange(out float magneticRangeSq);

            // 4. Job 执行决策
            var decisionJob = new MagneticDecisionJob
            {
                PickDistanceSq = pickDistanceSq,
                MagneticRangeSq = magneticRangeSq,
                AllowedTypeIDs = cachedTargetIDs
            };
            Dependency = decisionJob.Schedule(Dependency);
            // The job must finish here because the query below reads and resets the
            // MagneticCommand values the job writes.
            Dependency.Complete();

            // 5. 主线程处理表现 & 重置状态
            commandList.Clear();

            foreach (var (command, entity) in
                     SystemAPI.Query<RefRW<MagneticCommand>>()
                              .WithAll<MagneticDistance>()
                              .WithEntityAccess())
            {
                var visual = EntityManager.GetComponentObject<MagneticVisual>(entity);

                // Visibility is synced for every queried entity, whether or not it has a command.
                SyncVisibility(entity, visual, enableLimit);

                // 外部组件 API 调用，主线程执行
                if (command.ValueRO.Command != MagneticCommand.CommandType.None)
                {
                    commandList.Add((command.ValueRO.Command, visual));
                    // Resetting the command means each decision is acted on once; the latched
                    // state flags keep the job from issuing it again.
                    command.ValueRW.Command = MagneticCommand.CommandType.None;
                }
            }
            
            foreach (var (cmd, visual) in commandList)
            {
                ExecuteCommand(cmd, visual);
            }
        }

        #region 数据处理

        void UpdateHeroCache()
        {
            // 1. 初始化缓存
            if (cachedHeroActor == null)
            {
                // While no hero is cached, each update only attempts to fill the cache.
                TryInitializeHeroCache();
                return;
            }

            // 2. 缓存失效
            if (cachedHeroActor == null)
            {
                ResetHeroCache();
                return;
            }
        }

        void TryInitializeHeroCache()
        {
            if (!CharacterManager.HasInstance)
                return;

            var hero = CharacterManager.Instance?.CurrentHero.Actor;

            if (hero is not null)
            {
                cachedHeroActor = hero;
                cachedMagneticEnabler = hero.magneticEnabler;
            }
        }

        void ResetHeroCache()
        {
            cachedMagneticEnabler = null;
            cachedTargetIDs.Clear();
        }

        void UpdateTargetIDsAndRange(out float rangeSq)
        {
            rangeSq = 0f;
            // Cleared on every update so that IDs from an earlier enabler setting don't linger.
            cachedTargetIDs.Clear();

            if (cachedMagneticEnabler != null)
            {
                float range = cachedMagneticEnabler.MagneticRange;
                // For example, a range of 4 gives 16.
                rangeSq = range * range;

                foreach (int id in cachedMagneticEnabler.targetIDs)
                {
                    cachedTargetIDs.Add(id);
                }
            }
        }

        void SyncVisibility(Entity entity, MagneticVisual visual, bool enableLimit)
        {
            // With the limit off every item is visible; with it on, only entities carrying
            // MagneticVisible are.
            bool shouldBeVisible = !enableLimit || EntityManager.HasComponent<MagneticVisible>(entity);

            // Rendering is touched only when the wanted state changes; LastVisibleState starts
            // true, so a hidden item is disabled the first time it is seen.
            if (shouldBeVisible != visual.LastVisibleState)
            {
                if (visual.Pickable != null)
                {
                    if (shouldBeVisible) visual.Pickable.EnableRendering();
                    else visual.Pickable.DisableRendering();
                }
                // Recorded even when Pickable is null, so the check does not repeat every frame.
                visual.LastVisibleState = shouldBeVisible;
            }
        }

        void ExecuteCommand(MagneticCommand.CommandType command, MagneticVisual visual)
        {
            // The command was already cleared and the state latched, so a command dropped here is
            // not retried.
            if (visual.MagneticScript == null) return;

            switch (command)
            {
                case MagneticCommand.CommandType.Pick:
                    // 增加检查：如果已经在跟随，且实体处于禁用状态，则拒绝拾取，防止误吸玩家脚下的道具
                    if (visual.MagneticScript.isFollowing && !visual.MagneticScript.isActiveAndEnabled)
                    {
                        return;
                    }
                    visual.MagneticScript.Pick();
                    break;
                case MagneticCommand.CommandType.Follow:
                    // A Follow command is dropped if no hero is cached.
                    if (cachedHeroActor != null)
                        visual.MagneticScript.SetTarget(cachedHeroActor.transform);
                    break;
            }
        }
        #endregion
        
    }

}
