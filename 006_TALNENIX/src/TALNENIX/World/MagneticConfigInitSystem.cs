/*
 * Copies the dungeon global pick and render settings from the persistent config manager into an
 * ECS MagneticConfigSingleton component. The system runs only while a DungeonECSTag entity exists.
 * When it starts running, it creates the singleton with default values if none exists, then syncs
 * it. Every update after that syncs it again, so changes to the config manager reach the singleton
 * while the system is running.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using MoreMountains.Tools;
using TALNENIX.Manager;
using TALNENIX.Model;

namespace TALNENIX.World
{
    /// <summary>
    /// 磁吸配置初始化System：从CGSConfigManager读取配置并转换到ECS Singleton
    /// </summary>
    [UpdateInGroup(typeof(InitializationSystemGroup))]
    public partial class MagneticConfigInitSystem : SystemBase
    {
        [UnityEngine.Scripting.Preserve]
        protected override void OnCreate()
        {
            // OnStartRunning and OnUpdate run only while at least one DungeonECSTag entity exists.
            RequireForUpdate<DungeonECSTag>();
        }

        [UnityEngine.Scripting.Preserve]
        protected override void OnStartRunning()
        {
            // 创建或更新单例
            if (!SystemAPI.HasSingleton<MagneticConfigSingleton>())
            {
                // The singleton must exist before UpdateConfig runs, because it calls
                // GetSingletonRW. These defaults stay in place until the config manager can
                // provide values.
                Entity singletonEntity = EntityManager.CreateEntity();
                EntityManager.AddComponentData(singletonEntity, new MagneticConfigSingleton
                {
                    PickDistanceSq = 1.0f,
                    MaxRenderCount = 100,
                    RenderDiameter = 20f,
                    EnableMagneticLimit = true
                });
            }

            UpdateConfig();
        }

        [UnityEngine.Scripting.Preserve]
        protected override void OnUpdate()
        {
            UpdateConfig();
        }

        private void UpdateConfig()
        {
            // 获取配置管理器
            var configManager = MMPersistentSingleton<TALNENIXConfigManager>.Instance;
            // If the manager or its config is missing, the singleton keeps its previous values and
            // nothing is reported.
            if (configManager == null || configManager.DungeonGlobalConfig == null)
            {
                return;
            }

            // The pick distance is stored squared; for example, a MinDistanceToPick of 2 is stored
            // as 4.
            var config = configManager.DungeonGlobalConfig;

            // 转换配置到ECS格式
            float pickDistanceSq = config.MinDistanceToPick * config.MinDistanceToPick;
            int maxRenderCount = config.MaxPickableRenderCount;
            float renderDiameter = config.PickableRenderDiameter;
            bool enableLimit = config.EnableMagneticLimit;

            // 更新Singleton
            var singleton = SystemAPI.GetSingletonRW<MagneticConfigSingleton>();
            // Exact equality is used, floats included. If any one field differs, all four fields
            // are rewritten.
            if (singleton.ValueRO.PickDistanceSq != pickDistanceSq ||
                singleton.ValueRO.MaxRenderCount != maxRenderCount ||
                singleton.ValueRO.RenderDiameter != renderDiameter ||
                singleton.ValueRO.EnableMagneticLimit != enableLimit)
            {
                singleton.ValueRW.PickDistanceSq = pickDistanceSq;
                singleton.ValueRW.MaxRenderCount = maxRenderCount;
                singleton.ValueRW.RenderDiameter = renderDiameter;
                singleton.ValueRW.EnableMagneticLimit = enableLimit;
            }
        }
    }
}
