using TALNENIX.Manager;
using MoreMountains.Tools;
using Unity.Burst;
using Unity.Entities;
using UnityEngine;
using UnityEngine.Scripting;

namespace TALNENIX.World
{
    /// <summary>
    /// DungeonECSTag 컴포넌트를 DungeonManager의 존재에 따라 자동으로 관리하는 시스템입니다.
    /// InitializationSystemGroup에서 가장 먼저 실행됩니다.
    /// </summary>
    [UpdateInGroup(typeof(InitializationSystemGroup), OrderFirst = true)]
    public partial class DungeonECSTagSystem : SystemBase
    {
        /// <summary>
        /// A single entity holds the tag; other systems can test whether it exists to decide
        /// whether a dungeon is loaded.
        /// </summary>
        private Entity singletonEntity;

        [Preserve]
        protected override void OnCreate()
        {
            // 싱글톤 엔티티 생성
            singletonEntity = EntityManager.CreateEntity();
            EntityManager.SetName(singletonEntity, "DungeonECSTag Singleton");
        }

        [Preserve]
        protected override void OnUpdate()
        {
            // 엔티티 존재 확인
            if (!EntityManager.Exists(singletonEntity))
            {
                return;
            }

            // main 및 tutorial 던전이 없으면 태그 제거
            bool hasDungeonManager = MMSingleton<DungeonManager>.HasInstance;
            bool hasTutorialManager = MMPersistentSingleton<TutorialManager>.HasInstance;
            // Either a DungeonManager or a TutorialManager is enough to count as a dungeon.
            bool shouldHaveTag = hasDungeonManager || hasTutorialManager;
            
            // 현재 태그 상태 확인
            bool hasTag = EntityManager.HasComponent<DungeonECSTag>(singletonEntity);
            
            // main 또는 tutorial 던전이 있으면 태그 추가
            if (shouldHaveTag && !hasTag)
            {
                EntityManager.AddComponent<DungeonECSTag>(singletonEntity);
            }
            else if (!shouldHaveTag && hasTag)
            {
                EntityManager.RemoveComponent<DungeonECSTag>(singletonEntity);
            }
        }

        [Preserve]
        protected override void OnDestroy()
        {
            // 엔티티 존재 확인
            if (EntityManager.Exists(singletonEntity))
            {
                EntityManager.DestroyEntity(singletonEntity);
            }
        }
    }
}
