using TALNENIX.Common;
using TALNENIX.Events;
using Dradaria;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.Serialization;
using static MoreMountains.TopDownEngine.CharacterStates;

///MoreMountains.TopDownEngine.CharacterMovement
namespace TALNENIX.World
{
    public class HeroMovement : CharacterMovement, MMEventListener<LevelBoundsEvent>
    {
        private bool _shouldLevelBounds;
        private Bounds _levelBounds;

        protected override void OnEnable()
        {
            base.OnEnable();
            MMEventManager.AddListener<LevelBoundsEvent>(this);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            MMEventManager.RemoveListener<LevelBoundsEvent>(this);
        }

        /// <summary>
        /// Clamping starts only after the first bounds event. Later events replace the bounds, and
        /// there is no way to turn clamping off again.
        /// </summary>
        public void OnMMEvent(LevelBoundsEvent eventData)
        {
            _levelBounds = eventData.Bounds;
            _shouldLevelBounds = true;
            D.Log(
                $"HeroMovement: Level bounds received via LevelBoundsEvent.");
        }

        /// <summary>
        /// 移除跳跃能力和上下左右移动能力，只保留左右移动（全区域移动）
        /// </summary>
        public override void ProcessAbility()
        {
            base.ProcessAbility();
            // HandleFrozen runs before the state check below, so a frozen or paused hero has its
            // input and movement zeroed before this method exits.
            HandleFrozen();
            // if movement is not authorized, we do nothing and exit
            if (!AbilityAuthorized ||
                (_condition.CurrentState != CharacterStates.CharacterConditions.Normal &&
                 _condition.CurrentState != CharacterStates.CharacterConditions.ControlledMovement))
            {
                // Ability-use sounds are stopped only when the ability is authorized but the
                // condition is neither Normal nor ControlledMovement.
                if (AbilityAuthorized)
                {
                    StopAbilityUsedSfx();
                }

                return;
            }
            // handle horizontal direction (左右)
            HandleDirection();
            // handle horizontal movement (左右)
            HandleMovement();
            // feedbacks
            Feedbacks();
        }
        protected override void HandleFrozen()
        {
            if (!AbilityAuthorized)
            {
                return;
            }
            if (_condition.CurrentState == CharacterStates.CharacterConditions.Frozen || _condition.CurrentState == CharacterStates.CharacterConditions.Paused)
            {
                _horizontalMovement = 0f;
                _verticalMovement = 0f;
                _controller.SetMovement(Vector3.zero);
                _movement.ChangeState(MovementStates.Idle);
            }
        }
        /// <summary>
        /// Handles movement, only if the transform is a rigidbody2D
        /// </summary>
        protected override void HandleMovement()
        {
            // if movement is not authorized, we do nothing and exit
            if (!AbilityAuthorized ||
                (_condition.CurrentState != CharacterStates.CharacterConditions.Normal))
            {
                return;
            }

            // we set just got grounded
            CheckJustGotGrounded();
            
            // if movement is prevented, we set the movement to zero
            if (MovementForbidden)
            {
                _horizontalMovement = 0f;
                _verticalMovement = 0f;
            }

            // if our controller's current movement magnitude is greater than our movement threshold(0.05) and the movement state is idle, we set the movement state to walking
            if ((_controller.CurrentMovement.magnitude > IdleThreshold) && (_movement.CurrentState == MovementStates.Idle))
            {
                _movement.ChangeState(MovementStates.Walking);
            }
            // if the movement state is walking(will play walk animation) and the current movement magnitude is less than or equal to the threshold(0.05), we set the movement state to idle(will play idle animation)
            if ((_movement.CurrentState == MovementStates.Walking) && (_controller.CurrentMovement.magnitude <= IdleThreshold))
            {
                _movement.ChangeState(MovementStates.Idle);
            }
            
            // we set the movement 
            if (ShouldSetMovement)
            {
                SetMovement();
            }
            
            // The clamp runs after SetMovement and sets the transform directly, so the hero stays
            // inside the bounds even after this frame's move. On a Rigidbody2D this overrides the
            // physics position.
            if (_shouldLevelBounds)
            {
                Vector3 clampedPosition = transform.position;
                clampedPosition.x = Mathf.Clamp(clampedPosition.x, _levelBounds.min.x, _levelBounds.max.x);
                clampedPosition.y = Mathf.Clamp(clampedPosition.y, _levelBounds.min.y, _levelBounds.max.y);
                transform.position = clampedPosition;
            }
        }
        
        // Referenced from InitializeAnimatorParameters() where you add the parameters to the _animatorParameters container
        // Used in into ProcessAbility() --> UpdateAnimator()
        public override void UpdateAnimator()
        {
            _animator.UpdateAnimatorFloat(_speedAnimationParameter, Mathf.Abs(_controller.CurrentMovement.magnitude),
                _character._animatorParameters, _character.RunAnimatorSanityChecks);
            _animator.UpdateAnimatorBool(_walkingAnimationParameter,
                (_movement.CurrentState == MovementStates.Walking),
                _character._animatorParameters, _character.RunAnimatorSanityChecks);
            _animator.UpdateAnimatorBool(_idleAnimationParameter,
                (_movement.CurrentState == MovementStates.Idle),
                _character._animatorParameters, _character.RunAnimatorSanityChecks);
        }
    }
}
