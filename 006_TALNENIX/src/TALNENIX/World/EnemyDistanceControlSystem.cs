/*
 * Keeps enemies from straying far from the camera view. Each frame, a parallel job projects each
 * eligible enemy into viewport space and sorts it into inside an inner margin, between margins, or
 * beyond an outer margin. Once an enemy has been inside the inner margin, the job times how long
 * it stays beyond the outer margin. At the enemy's limit, the job moves it near the hero. The
 * camera matrices and hero position come from singletons, and the per-enemy timer and flag live on
 * EnemyDistanceControl.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Transforms;
using Unity.Jobs;
using ProjectDawn.Navigation;
using Unity.Mathematics;
using TALNENIX.World;

namespace TALNENIX.World
{
    [UpdateInGroup(typeof(AgentSeekingSystemGroup))]
    [BurstCompile]
    public partial struct EnemyDistanceControlSystem : ISystem
    {
        [BurstCompile]
        public void OnCreate(ref SystemState state)
        {
            // The system updates only while all three singletons exist, so the GetSingleton calls
            // in OnUpdate have something to read.
            state.RequireForUpdate<DungeonECSTag>();
            state.RequireForUpdate<MainCameraData>();
            state.RequireForUpdate<HeroTargetSingleton>();
        }
        [BurstCompile]
        public void OnUpdate(ref SystemState state)
        {
            var mainCameraData = SystemAPI.GetSingleton<MainCameraData>();
            var heroTargetData = SystemAPI.GetSingleton<HeroTargetSingleton>();

            // 英雄不存在时跳过
            if (!heroTargetData.IsActive) return;

            // Every enemy in this frame is compared against this one timestamp.
            float currentTime = (float)SystemAPI.Time.ElapsedTime;
            float3 heroPos = heroTargetData.Position;

            // 单Job并行处理所有符合条件的怪物拉伸逻辑
            new EnemyDistanceControlJob
            {
                CurrentTime = currentTime,
                HeroPos = heroPos,
                CamData = mainCameraData,
            }.ScheduleParallel();
        }

        #region 摄像机核心计算（Burst兼容，无反射）
        public static float3 WorldToViewport(float3 worldPos, MainCameraData camData)
        {
            // Applies the view matrix and then the projection matrix; the divide by w and the
            // scale-and-shift map clip range -1..1 to 0..1, so an x/w of -1 gives 0 and 1 gives 1.
            float4 cameraPos = math.mul(camData.WorldToCameraMatrix, new float4(worldPos, 1));
            float4 clipPos = math.mul(camData.ProjectionMatrix, cameraPos);
            return (clipPos.xyz / clipPos.w) * 0.5f + 0.5f;
        }

        /// <summary>
        /// Returns 0 inside the screen widened by viewportThreshold on each side, 2 outside the
        /// screen widened by outerThreshold, and 1 otherwise; with thresholds 0.1 and 0.3, x = 1.2
        /// gives 1 and x = 1.4 gives 2.
        /// </summary>
        public static int CalculateViewportState(float3 viewportPos, float viewportThreshold, float outerThreshold)
        {
            bool isInInner = viewportPos.x >= -viewportThreshold && viewportPos.x <= 1 + viewportThreshold &&
                             viewportPos.y >= -viewportThreshold && viewportPos.y <= 1 + viewportThreshold;
            bool isInOuter = viewportPos.x >= -outerThreshold && viewportPos.x <= 1 + outerThreshold &&
                             viewportPos.y >= -outerThreshold && viewportPos.y <= 1 + outerThreshold;

            if (isInInner) return 0;
            if (!isInOuter) return 2;
            return 1;
        }

        public static float3 CalculateTeleportPosition(float2 spawnOffset, float3 heroPosition, float viewportThreshold, MainCameraData camData)
        {
            float3 spawnPos = new float3(heroPosition.x + spawnOffset.x, heroPosition.y + spawnOffset.y, 0);
            float3 spawnViewport = WorldToViewport(spawnPos, camData);

            bool isSpawnOutside = spawnViewport.x < -viewportThreshold || spawnViewport.x > 1 + viewportThreshold ||
                                  spawnViewport.y < -viewportThreshold || spawnViewport.y > 1 + viewportThreshold;

            // A point beyond the inner margin, such as viewport x 1.3 with threshold 0.1, is
            // clamped to 0.95 and rebuilt as NDC 0.9 at depth 0. It then goes through the inverse
            // projection and camera-to-world matrices, and only x and y are kept.
            if (isSpawnOutside)
            {
                float3 clampedViewport = spawnViewport;
                const float clampMin = 0.05f, clampMax = 0.95f;
                clampedViewport.x = math.clamp(clampedViewport.x, clampMin, clampMax);
                clampedViewport.y = math.clamp(clampedViewport.y, clampMin, clampMax);
                clampedViewport.z = 0;

                float4 clipPos = new float4(
                    clampedViewport.x * 2 - 1,
                    clampedViewport.y * 2 - 1,
                    0,
                    1
                );
                float4 cameraPos = math.mul(camData.InverseProjectionMatrix, clipPos);
                float4 worldPos = math.mul(camData.CameraToWorldMatrix, cameraPos);

                spawnPos = new float3(worldPos.x, worldPos.y, 0);
            }
            return spawnPos;
        }
        #endregion

        #region Job实现
        [BurstCompile]
        public partial struct EnemyDistanceControlJob : IJobEntity
        {
            public float CurrentTime;
            public float3 HeroPos;
            public MainCameraData CamData;

            /// <summary>
            /// If the enemy is not yet activated or is in state 0 or 1, the final branch clears any
            /// running timer.
            /// </summary>
            public void Execute(
                ref LocalTransform transform,
                ref EnemyDistanceControl distanceControl,
                in PushableEntity pushable,
                in EnemyFrozenState frozenState)
            {
                // 未启用距离控制 || 正在被推 || 冻结状态 全部快速排除
                if (!distanceControl.EnableDistanceControl || pushable.IsPushing || frozenState.IsFrozen) return;

                var viewportPos = WorldToViewport(transform.Position, CamData);
                int viewportState = CalculateViewportState(viewportPos, distanceControl.ViewportThreshold, distanceControl.OuterThreshold);

                // 1. 首次进入内圈，标记激活状态
                if (viewportState == 0 && !distanceControl.HasEnteredCriticalArea)
                {
                    // This flag is never cleared here, so an enemy that has been on screen once
                    // stays eligible for teleporting.
                    distanceControl.HasEnteredCriticalArea = true;
                }

                // 2. 仅激活后，接管外圈超时拉伸逻辑：离开外圈超过阈值时间 → 瞬移回英雄附近的生成点
                if (viewportState >= 2 && distanceControl.HasEnteredCriticalArea)
                {
                    // A negative start time means no timer is running. With a start of 10.0 and a
                    // limit of 3, the teleport happens on the first frame at 13.0 or later.
                    if (distanceControl.OutsideThresholdStartTime < 0)
                    {
                        distanceControl.OutsideThresholdStartTime = CurrentTime;
                    }
                    else if ((CurrentTime - distanceControl.OutsideThresholdStartTime) >= distanceControl.BackToSpawnThresholdSecond)
                    {
                        transform.Position = CalculateTeleportPosition(distanceControl.SpawnOffset, HeroPos, distanceControl.ViewportThreshold, CamData);
                        // Resetting the timer makes an enemy that is still outside wait a full
                        // limit before its next teleport.
                        distanceControl.OutsideThresholdStartTime = -1f;
                    }
                }
                else if (distanceControl.OutsideThresholdStartTime >= 0)
                {
                    // 回到正常区域，清除拉伸超时计时
                    distanceControl.OutsideThresholdStartTime = -1f;
                }
            }
        }
        #endregion
    }
}
