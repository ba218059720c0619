/*
 * Connects an enemy GameObject to its navigation entity in the Entities default world. Awake gets
 * or creates the entity through AgentAuthoring and adds steering, push, distance-control, target
 * and frozen components built from the serialized fields. The Entity* properties then read and
 * write those components live. When the world, the entity or the component is missing, reads fall
 * back to fresh defaults and writes do nothing. A spawn signal from the attached
 * BaseEnemyPresenter re-seeds distance control from the hero's position, and on destroy the enemy
 * is unregistered from EnemyManager by the id given to SetEnemyId.
 */
using System;
using ProjectDawn.Navigation.Hybrid;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using R3;
using MoreMountains.Tools;
using TALNENIX.Manager;

namespace TALNENIX.World
{
    using World = Unity.Entities.World;

    [RequireComponent(typeof(AgentAuthoring))]
    [DisallowMultipleComponent]
    public class EnemyAuthoring : MonoBehaviour
    {
        [SerializeField] float speed;
        [SerializeField] float stoppingDistance;
        [SerializeField] bool autoBreaking;
        
        [SerializeField] bool enableDistanceControl = true;
        [SerializeField] float viewportThreshold = -0.05f;
        [SerializeField] float outerThreshold = 0.2f;
        /// <summary>
        /// Copied as they are into EnemyDistanceControl by DefaultDistanceControl; nothing in this
        /// class reads them again.
        /// </summary>
        [SerializeField] float backToSpawnThresholdSecond = 3f;
        
        [SerializeField] EnemyTargetType initialTargetType;
        
        Entity entity;
        BaseEnemyPresenter presenter;
        /// <summary>
        /// Set through SetEnemyId; if it stays null or empty, OnDestroy skips unregistering.
        /// </summary>
        string _enemyId;

        public void SetEnemyId(string id)
        {
            _enemyId = id;
        }

        /// <summary>
        /// Each Default* property builds a new struct from the serialized fields on every call.
        /// Awake seeds the entity with them and the Entity* getters return them as fallbacks, so a
        /// fallback reflects the inspector values, not any earlier write.
        /// </summary>
        public EnemySteering DefaultSteering => new EnemySteering { Speed = speed, StoppingDistance = stoppingDistance, AutoBreaking = autoBreaking };
        public PushableEntity DefaultPushable => new PushableEntity { Impact = float3.zero, IsPushing = false };
        /// <summary>
        /// Starts with no spawn offset, a start time of -1 and no critical-area entry; OnEnemySpawn
        /// writes the same reset values again on each spawn, apart from the offset and speed it
        /// records.
        /// </summary>
        public EnemyDistanceControl DefaultDistanceControl => new EnemyDistanceControl 
        { 
            EnableDistanceControl = enableDistanceControl, 
            ViewportThreshold = viewportThreshold, 
            OuterThreshold = outerThreshold, 
            BackToSpawnThresholdSecond = backToSpawnThresholdSecond,
            SpawnOffset = float2.zero,
            OutsideThresholdStartTime = -1f,
            HasEnteredCriticalArea = false,
            InitialMovementSpeed = 0f
        };
        public EnemyTarget DefaultTarget => new EnemyTarget { Type = initialTargetType, CustomPosition = float3.zero };
        public EnemyFrozenState DefaultFrozenState => new EnemyFrozenState { IsFrozen = false };
        
        /// <summary>
        /// Reading returns a copy of the component, so changes must be made as read, modify, assign
        /// back. The setter writes only when the world, the entity and the component all exist, and
        /// otherwise drops the value.
        /// </summary>
        public EnemySteering EntitySteering
        {
            get
            {
                var world = World.DefaultGameObjectInjectionWorld;
                if (world != null && world.EntityManager.Exists(entity) && world.EntityManager.HasComponent<EnemySteering>(entity))
                    return world.EntityManager.GetComponentData<EnemySteering>(entity);
                
                return DefaultSteering;
            }
            set
            {
                var world = World.DefaultGameObjectInjectionWorld;
                if (world != null && world.EntityManager.Exists(entity) && world.EntityManager.HasComponent<EnemySteering>(entity))
                    world.EntityManager.SetComponentData(entity, value);
            }
        }
        
        public PushableEntity EntityPushable
        {
            get
            {
                var world = World.DefaultGameObjectInjectionWorld;
                if (world != null && world.EntityManager.Exists(entity) && world.EntityManager.HasComponent<PushableEntity>(entity))
                    return world.EntityManager.GetComponentData<PushableEntity>(entity);
                
                return DefaultPushable;
            }
            set
            {
                var world = World.DefaultGameObjectInjectionWorld;
                if (world != null && world.EntityManager.Exists(entity) && world.EntityManager.HasComponent<PushableEntity>(entity))
                    world.EntityManager.SetComponentData(entity, value);
            }
        }
        
        /// <summary>
        /// These Has* checks test the world and the component only, not Exists on the entity as the
        /// Entity* accessors do.
        /// </summary>
        public bool HasEntitySteering => World.DefaultGameObjectInjectionWorld != null && 
                                        World.DefaultGameObjectInjectionWorld.EntityManager.HasComponent<EnemySteering>(entity);
        
        public bool HasEntityPushable => World.DefaultGameObjectInjectionWorld != null && 
                                       World.DefaultGameObjectInjectionWorld.EntityManager.HasComponent<PushableEntity>(entity);
        
        public EnemyDistanceControl EntityDistanceControl
        {
            get
            {
                var world = World.DefaultGameObjectInjectionWorld;
                if (world != null && world.EntityManager.Exists(entity) && world.EntityManager.HasComponent<EnemyDistanceControl>(entity))
                    return world.EntityManager.GetComponentData<EnemyDistanceControl>(entity);
                
                return DefaultDistanceControl;
            }
            set
            {
                var world = World.DefaultGameObjectInjectionWorld;
                if (world != null && world.EntityManager.Exists(entity) && world.EntityManager.HasComponent<EnemyDistanceControl>(entity))
                    world.EntityManager.SetComponentData(entity, value);
            }
        }
        
        public bool HasEntityDistanceControl => World.DefaultGameObjectInjectionWorld != null && 
                                              World.DefaultGameObjectInjectionWorld.EntityManager.HasComponent<EnemyDistanceControl>(entity);

        public EnemyFrozenState EntityFrozenState
        {
            get
            {
                var world = World.DefaultGameObjectInjectionWorld;
                if (world != null && world.EntityManager.Exists(entity) && world.EntityManager.HasComponent<EnemyFrozenState>(entity))
                    return world.EntityManager.GetComponentData<EnemyFrozenState>(entity);
                
                return DefaultFrozenState;
            }
            set
            {
                var world = World.DefaultGameObjectInjectionWorld;
                if (world != null && world.EntityManager.Exists(entity) && world.EntityManager.HasComponent<EnemyFrozenState>(entity))
                    world.EntityManager.SetComponentData(entity, value);
            }
        }
        
        public bool HasEntityFrozenState => World.DefaultGameObjectInjectionWorld != null && 
                                          World.DefaultGameObjectInjectionWorld.EntityManager.HasComponent<EnemyFrozenState>(entity);
        
        /// <summary>
        /// Expects the default world to exist, since world is used without a null check; the five
        /// components are added here so the Entity* accessors and OnEnemySpawn can find them.
        /// </summary>
        void Awake()
        {
            var world = World.DefaultGameObjectInjectionWorld;
            entity = GetComponent<AgentAuthoring>().GetOrCreateEntity();
            
            world.EntityManager.AddComponentData(entity, DefaultSteering);
            world.EntityManager.AddComponentData(entity, DefaultPushable);
            world.EntityManager.AddComponentData(entity, DefaultDistanceControl);
            world.EntityManager.AddComponentData(entity, DefaultTarget);
            world.EntityManager.AddComponentData(entity, DefaultFrozenState);
            
            presenter = GetComponent<BaseEnemyPresenter>();
            if (presenter != null)
                presenter.OnSpawn.AsObservable().Subscribe(_ => OnEnemySpawn()).AddTo(this);
        }

        void OnDestroy()
        {
            // HasInstance is checked before Instance so no manager lookup is made when none
            // exists, and the id check skips enemies that were never given one.
            if (MMSingleton<EnemyManager>.HasInstance && !string.IsNullOrEmpty(_enemyId))
            {
                MMSingleton<EnemyManager>.Instance.UnregisterEnemy(_enemyId);
            }
        }

        void OnEnemySpawn()
        {
            var world = World.DefaultGameObjectInjectionWorld;
            if (world == null || !world.EntityManager.Exists(entity))
                return;

            // Awake added this component to the entity, so it is read here without a HasComponent
            // check.
            var distanceControl = world.EntityManager.GetComponentData<EnemyDistanceControl>(entity);
            
            var heroPosition = MMSingleton<CharacterManager>.Instance.CurrentHeroPosition;
            // Offset runs from hero to enemy: enemy at (10, 5) and hero at (4, 1) give a
            // SpawnOffset of (6, 4).
            var offset = (Vector2)transform.position - heroPosition;
            distanceControl.SpawnOffset = new float2(offset.x, offset.y);
            distanceControl.InitialMovementSpeed = speed;
            
            // -1 matches the value in DefaultDistanceControl, so each spawn clears any
            // outside-threshold time and critical-area flag left from before.
            distanceControl.OutsideThresholdStartTime = -1f;
            distanceControl.HasEnteredCriticalArea = false;
            
            world.EntityManager.SetComponentData(entity, distanceControl);
        }
    }
}
