using TALNENIX.Manager;
using MoreMountains.Tools;
using ProjectDawn.Navigation.Hybrid;
using R3;
using UnityEngine;
using MoreMountains.TopDownEngine;
using Dradaria.Extensions;
using UnityEngine.Serialization;

namespace TALNENIX.World
{
    /// <summary>
    /// Boss movement without the TopDown Engine ability: it steers by writing an EnemyTarget
    /// component on its entity and tracks its own idle/walking state.
    /// </summary>
    public class BossAgentMovement : MonoBehaviour, IMovementAgent
    {
        // Movement state enum to track current movement behavior
        public enum MovementState
        {
            Idle, // Boss is not moving
            Walking // Boss is actively moving
        }

        public MovementState CurrentState { get; private set; }
        private AgentAuthoring agent;
        private EnemyAuthoring enemy;
        private Unity.Entities.Entity entity;

        // Movement control reactive properties
        private ReactiveProperty<float> speed = new ReactiveProperty<float>();

        public float IdleThreshold = 0.1f;

        #region Movement Speed Management

        // Class to track movement speed modifications
        protected class SpeedMultiplier
        {
            public float Multiplier;
            public float EndTime;
        }

        private SpeedMultiplier activeSlowEffect;
        private float baseSpeed;

        private Coroutine slowManagerCoroutine;

        #endregion

        #region Unity Lifecycle Methods

        /// <summary>
        /// On the first enable, enemy is still unbound because Start has not run, so the speed
        /// update waits until then.
        /// </summary>
        private void OnEnable()
        {
            activeSlowEffect = null;

            // Update speed when re-enabled to ensure correct speed
            if (enemy != null)
            {
                UpdateMovementSpeed();
            }
        }

        private void OnDisable()
        {
            if (slowManagerCoroutine != null)
            {
                StopCoroutine(slowManagerCoroutine);
                slowManagerCoroutine = null;
            }
        }

        private void Start()
        {
            BindAgent();
            SubscribeInternalEvents();

            // Initialize movement speed from the agent's steering
            SetMovementSpeed(enemy.DefaultSteering.Speed);
            
            // Initialize the entity for EnemyTarget component
            InitializeEntity();
        }
        
        /// <summary>
        /// Initialize the entity and ensure it has the EnemyTarget component for entity targeting
        /// </summary>
        private void InitializeEntity()
        {
            if (agent != null)
            {
                // Get or create the entity
                entity = agent.GetOrCreateEntity();
                
                // Ensure the entity has the EnemyTarget component using the shared world
                var world = Unity.Entities.World.DefaultGameObjectInjectionWorld;
                // The component is added only if missing, so SetTargetType can later use
                // SetComponentData, which needs the component to exist.
                if (world != null && world.EntityManager.Exists(entity) && !world.EntityManager.HasComponent<EnemyTarget>(entity))
                {
                    world.EntityManager.AddComponentData(entity, new EnemyTarget 
                    { 
                        Type = EnemyTargetType.None, 
                        CustomPosition = Unity.Mathematics.float3.zero 
                    });
                }
            }
        }

        private void Update()
        {
            ProcessMovement();
        }

        #endregion

        #region Setup Methods

        private void BindAgent()
        {
            if (agent == null)
                agent = GetComponent<AgentAuthoring>();

            if (enemy == null)
                enemy = GetComponent<EnemyAuthoring>();
        }

        private void SubscribeInternalEvents()
        {
            speed
                .Subscribe(OnSpeedUpdate)
                .AddTo(this);
        }

        #endregion

        #region Speed Update Methods

        /// <summary>
        /// Called when speed reactive property changes
        /// </summary>
        private void OnSpeedUpdate(float speed)
        {
            if (enemy != null)
            {
                var steering = enemy.EntitySteering;
                var isPaused = DungeonManager.HasInstance && DungeonManager.Instance.IsPaused;
                // Unlike regular enemies, a MovementForbidden check is not made here; only the
                // dungeon pause forces zero.
                var speedToApply = isPaused ? 0 : speed;

                if (speedToApply <= 0.01f)
                {
                    speedToApply = 0;
                    // Stop the agent when speed is zero
                    if (agent != null && agent.HasEntityBody)
                    {
                        agent.Stop();
                    }
                }

                steering.Speed = speedToApply;
                enemy.EntitySteering = steering;
            }
        }

        #endregion

        #region Movement Control Methods

        /// <summary>
        /// Stops boss movement completely
        /// </summary>
        public void Stop()
        {
            // Set target to None and stop the agent
            SetTargetType(EnemyTargetType.None, Unity.Mathematics.float3.zero);
            
            // Explicitly stop the agent
            if (agent != null && agent.HasEntityBody)
            {
                agent.Stop();
            }
            
            // Zero out speed
            SetMovementSpeed(0);

            // Update movement state to idle
            CurrentState = MovementState.Idle;
        }

        /// <summary>
        /// Apply a movement speed multiplier that will last for the specified duration
        /// </summary>
        /// <param name="multiplier">The speed multiplier to apply (less than 1 for slowdown)</param>
        /// <param name="duration">How long the effect should last in seconds</param>
        public void ApplyMovementMultiplier(float multiplier, float duration)
        {
            // Set the active slow effect
            activeSlowEffect = new SpeedMultiplier
            {
                Multiplier = multiplier,
                EndTime = Time.time + duration
            };

            // Update the current speed
            UpdateMovementSpeed();

            // Restart expiration monitoring so it tracks the new end time
            if (slowManagerCoroutine != null)
            {
                StopCoroutine(slowManagerCoroutine);
            }
            slowManagerCoroutine = StartCoroutine(SlowManager());
        }

        /// <summary>
        /// Manages the lifetime of movement slow effects
        /// </summary>
        private System.Collections.IEnumerator SlowManager()
        {
            // The loop ends once the effect is cleared, and the handle is reset so a later effect
            // can start a new coroutine.
            while (activeSlowEffect != null)
            {
                // Calculate remaining duration
                float remainingTime = activeSlowEffect.EndTime - Time.time;

                if (remainingTime > 0)
                {
                    // Wait for remaining time
                    yield return new WaitForSeconds(remainingTime);
                }
                else
                {
                    // Effect has already expired, just wait a frame to process removal
                    yield return null;
                }

                // Check if effect has expired
                if (activeSlowEffect != null && Time.time >= activeSlowEffect.EndTime)
                {
                    activeSlowEffect = null;
                    UpdateMovementSpeed();
                }
            }

            // End of coroutine
            slowManagerCoroutine = null;
        }

        /// <summary>
        /// Updates the agent's movement speed based on active slow effects
        /// </summary>
        private void UpdateMovementSpeed()
        {
            float speedMultiplier = 1.0f;

            // Apply active slow effect
            if (activeSlowEffect != null)
            {
                speedMultiplier = activeSlowEffect.Multiplier;
            }

            // Calculate and apply the new speed
            float newSpeed = baseSpeed * speedMultiplier;
            speed.Value = newSpeed;
        }

        /// <summary>
        /// Set the movement speed of the character
        /// </summary>
        /// <param name="speed">The speed to set</param>
        public void SetMovementSpeed(float speed)
        {
            baseSpeed = speed;
            UpdateMovementSpeed();
        }

        /// <summary>
        /// Set the destination for the boss to move to
        /// </summary>
        /// <param name="position">The destination position</param>
        public void SetDestination(Unity.Mathematics.float3 position)
        {
            SetTargetType(EnemyTargetType.Custom, position);
        }
        
        /// <summary>
        /// Make the boss follow the player/hero entity
        /// </summary>
        public void FollowHero()
        {
            SetTargetType(EnemyTargetType.Hero, Unity.Mathematics.float3.zero);
        }
        
        /// <summary>
        /// Set the target type for the enemy entity
        /// </summary>
        /// <param name="targetType">The target type to set</param>
        /// <param name="customPosition">Custom position (only used when targetType is Custom)</param>
        public void SetTargetType(EnemyTargetType targetType, Unity.Mathematics.float3 customPosition = default)
        {
            // Get the ECS entity and update its target
            var world = Unity.Entities.World.DefaultGameObjectInjectionWorld;
            // Nothing happens if InitializeEntity did not run or the entity was destroyed.
            if (world != null && world.EntityManager.Exists(entity))
            {
                // Set the target type
                world.EntityManager.SetComponentData(entity, new EnemyTarget
                {
                    Type = targetType,
                    CustomPosition = customPosition
                });
                
                // If setting to non-None target, ensure agent is ready to move
                if (targetType != EnemyTargetType.None && agent != null && agent.HasEntityBody)
                {
                    // EntityBody is a copy, so changes only take effect once it is assigned back
                    // below.
                    var body = agent.EntityBody;
                    
                    // Set destination immediately if it's custom
                    if (targetType == EnemyTargetType.Custom)
                    {
                        body.Destination = customPosition;
                    }
                    
                    // Ensure agent is not stopped
                    body.IsStopped = false;
                    
                    agent.EntityBody = body;
                }
            }
        }

        #endregion

        #region Movement Updates

        /// <summary>
        /// Processes movement state updates in the BossAgentMovement system
        /// </summary>
        private void ProcessMovement()
        {
            HandleMovement();
        }
        
        /// <summary>
        /// Handles movement state transitions for the boss
        /// </summary>
        private void HandleMovement()
        {
            // If agent is null, we can't do anything
            if (agent == null)
                return;
                
            // Handle walking state
            // If the agent has velocity, set to walking state
            if (Unity.Mathematics.math.length(agent.EntityBody.Velocity) > IdleThreshold && CurrentState == MovementState.Idle)
                CurrentState = MovementState.Walking;

            // Otherwise, if we've stopped moving, go back to idle state
            if (CurrentState == MovementState.Walking &&
                Unity.Mathematics.math.length(agent.EntityBody.Velocity) <= IdleThreshold)
                CurrentState = MovementState.Idle;
        }

        #endregion

        #region Cleanup

        private void OnDestroy()
        {
            // Stop any running coroutines
            if (slowManagerCoroutine != null)
            {
                StopCoroutine(slowManagerCoroutine);
                slowManagerCoroutine = null;
            }
        }

        #endregion
    }
}
