/*
 * Drives an enemy character's navigation agent from the TopDownEngine character ability loop. A
 * base speed, times an optional timed multiplier, is pushed through a reactive property into the
 * enemy's steering speed. Each frame, the agent body's velocity is mapped onto Idle, Walking and
 * Falling states and onto animator parameters. Initialization must run first: it binds the
 * AgentAuthoring and EnemyAuthoring components and subscribes the handler that every speed change
 * relies on.
 */
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using Dradaria.Extensions;
using Unity.Mathematics;
using ProjectDawn.Navigation.Hybrid;
using UnityEngine;
using R3;
using Unity.Entities;

using TALNENIX.Manager;
using ProjectDawn.Navigation;

namespace TALNENIX.World
{
    public class AgentMovement : CharacterMovement, IMovementAgent
    {
        /// <summary>
        /// Every speed change goes through this value, and its subscriber OnSpeedUpdate is what
        /// writes the speed into the enemy steering.
        /// </summary>
        private ReactiveProperty<float> speed = new ReactiveProperty<float>();

        private AgentAuthoring agent;
        private EnemyAuthoring enemy;

        protected class SpeedMultiplier
        {
            public float Multiplier;
            public float EndTime;
        }

        /// <summary>
        /// At most one multiplier is held at a time; a new one replaces the old one instead of
        /// stacking.
        /// </summary>
        private SpeedMultiplier activeSlowEffect;
        /// <summary>
        /// Speed before any multiplier is applied; it is set only through SetMovementSpeed.
        /// </summary>
        private float baseSpeed;
        /// <summary>
        /// Per-frame expiry check for activeSlowEffect, kept so that a newer multiplier can dispose
        /// the previous timer.
        /// </summary>
        private System.IDisposable slowEffectSubscription;

        protected override void Initialization()
        {
            base.Initialization();
            BindAgent();
            SubscribeInternalEvents();
        }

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

        private void OnSpeedUpdate(float speed)
        {
            // Nothing is written when this object has no EnemyAuthoring.
            if (enemy != null)
            {
                var steering = enemy.EntitySteering;
                var isPaused = DungeonManager.HasInstance && DungeonManager.Instance.IsPaused;
                var isMovementForbidden = MovementForbidden;
                // Pause and MovementForbidden are read only at the moment the speed value changes,
                // and either one forces a zero speed.
                var speedToApply = (isPaused || isMovementForbidden) ? 0 : speed;

                // Near-zero speeds are snapped to zero and the agent is stopped. For example, base
                // 4 × multiplier 0.002 = 0.008, which becomes 0.
                if (speedToApply <= 0.01f)
                {
                    speedToApply = 0;
                    agent?.Stop();
                }

                // The steering is read, changed and assigned back so that the enemy stores the new
                // speed.
                steering.Speed = speedToApply;
                enemy.EntitySteering = steering;
            }
        }

        public void Stop()
        {
            agent?.Stop();
        }

        /// <inheritdoc />
        public void ApplyMovementMultiplier(float multiplier, float duration)
        {
            // Example: multiplier 0.5 and duration 2 at time 10 give EndTime 12. Speed stays
            // halved until the first frame at or after 12, then returns to baseSpeed.
            activeSlowEffect = new SpeedMultiplier
            {
                Multiplier = multiplier,
                EndTime = Time.time + duration
            };

            UpdateMovementSpeed();

            // Start a reactive timer to check for expiration
            slowEffectSubscription?.Dispose();
            // Disposing the old timer first keeps a single expiry check running, and AddTo ties it
            // to this component's lifetime.
            slowEffectSubscription = R3.Observable.EveryUpdate()
                .Subscribe(_ =>
                {
                    // The null check covers an effect already cleared elsewhere, such as by
                    // OnEnable.
                    if (activeSlowEffect != null && Time.time >= activeSlowEffect.EndTime)
                    {
                        activeSlowEffect = null;
                        UpdateMovementSpeed();
                        slowEffectSubscription?.Dispose();
                        slowEffectSubscription = null;
                    }
                })
                .AddTo(this);
        }

        /// <summary>
        /// Updates the agent's movement speed based on active slow effects
        /// </summary>
        private void UpdateMovementSpeed()
        {
            var speedMultiplier = 1f;

            if (activeSlowEffect != null)
            {
                speedMultiplier = activeSlowEffect.Multiplier;
            }

            // Without an effect the multiplier is 1, so the speed equals baseSpeed.
            var newSpeed = baseSpeed * speedMultiplier;
            speed.Value = newSpeed;
        }

        public void SetMovementSpeed(float speed)
        {
            // An active multiplier keeps applying to the new base; for example, base 6 under 0.5
            // gives 3.
            baseSpeed = speed;
            UpdateMovementSpeed();
        }

        /// <inheritdoc />
        public void SetDestination(float3 position)
        {
            // Relies on the AgentAuthoring bound in Initialization and passes the position
            // straight to it.
            agent.SetDestination(position);
        }

        protected override void OnEnable()
        {
            // Re-enabling drops any leftover multiplier and pushes the plain base speed back to
            // the steering.
            activeSlowEffect = null;
            UpdateMovementSpeed();
        }

        protected override void OnDisable()
        {
            activeSlowEffect = null;
            // Cancels the expiry timer; the speed itself is restored on the next OnEnable.
            slowEffectSubscription?.Dispose();
            slowEffectSubscription = null;
        }

        public override void ProcessAbility()
        {
            // ControlledMovement passes this check, but HandleMovement then returns early, so in
            // that state the agent is neither stopped nor has its movement state changed.
            if (!AbilityAuthorized
                || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal
                    && _condition.CurrentState != CharacterStates.CharacterConditions.ControlledMovement))
            {
                Stop();
            }
            else
            {
                HandleMovement();
            }
        }

        protected override void HandleMovement()
        {
            // State changes follow the navigation body's velocity length against IdleThreshold,
            // not input. Because the checks run in order, a landing agent goes from Falling to
            // Idle and, if it is already faster than IdleThreshold, on to Walking in the same
            // call.
            if (!AbilityAuthorized || _condition.CurrentState != CharacterStates.CharacterConditions.Normal)
                return;

            // If the character is not grounded while walking or idle, it's falling
            if (!_controller.Grounded && _condition.CurrentState == CharacterStates.CharacterConditions.Normal)
                if (_movement.CurrentState == CharacterStates.MovementStates.Walking
                    || _movement.CurrentState == CharacterStates.MovementStates.Idle)
                {
                    // Losing ground while Walking or Idle becomes Falling, and the grounded check
                    // below returns it to Idle.
                    _movement.ChangeState(CharacterStates.MovementStates.Falling);
                }

            // If the character is grounded but found state is still falling
            if (_controller.Grounded && _movement.CurrentState == CharacterStates.MovementStates.Falling)
                _movement.ChangeState(CharacterStates.MovementStates.Idle);

            // if the controller is grounded, regular walk
            if (_controller.Grounded
                && math.length(agent.EntityBody.Velocity) > IdleThreshold
                && _movement.CurrentState == CharacterStates.MovementStates.Idle)
                _movement.ChangeState(CharacterStates.MovementStates.Walking);

            // else if the player isn't moving anymore, we go idle
            if (_movement.CurrentState == CharacterStates.MovementStates.Walking &&
                math.length(agent.EntityBody.Velocity) <= IdleThreshold)
                _movement.ChangeState(CharacterStates.MovementStates.Idle);
        }

        protected override void OnDeath()
        {
            base.OnDeath();
            // Halts the navigation agent as well, since the base death handling does not stop the
            // agent used here.
            Stop();
        }

        public override void UpdateAnimator()
        {
            // The speed parameter is the body's velocity magnitude, so animation follows actual
            // navigation movement rather than requested speed.
            MMAnimatorExtensions.UpdateAnimatorFloat(_animator, _speedAnimationParameter,
                math.length(agent.EntityBody.Velocity),
                _character._animatorParameters, _character.RunAnimatorSanityChecks);
            MMAnimatorExtensions.UpdateAnimatorBool(_animator, _walkingAnimationParameter,
                (_movement.CurrentState == CharacterStates.MovementStates.Walking),
                _character._animatorParameters, _character.RunAnimatorSanityChecks);
            MMAnimatorExtensions.UpdateAnimatorBool(_animator, _idleAnimationParameter,
                (_movement.CurrentState == CharacterStates.MovementStates.Idle), _character._animatorParameters,
                _character.RunAnimatorSanityChecks);
        }
    }
}
