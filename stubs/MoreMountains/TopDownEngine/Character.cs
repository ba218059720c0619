// Stand-in for MoreMountains.TopDownEngine's Character and abilities: the character builds its
// movement and condition state machines, finds its health, controller, animator and abilities, and
// each frame runs its abilities (input, process, animators); CharacterMovement turns input into
// controller movement with Idle/Walking states; CharacterOrientation2D faces east or west by the
// model's x scale; CharacterHandleWeapon and CharacterPersistence are plain.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.TopDownEngine
{
    public partial class TopDownMonoBehaviour : MMMonoBehaviour { }

    public partial class CharacterStates
    {
        public enum CharacterConditions { Normal, ControlledMovement, Frozen, Paused, Dead }

        public enum MovementStates { Null, Idle, Falling, Walking, Running, FallingDownHole }
    }

    public partial class Character : TopDownMonoBehaviour
    {
        public enum CharacterTypes { Player, AI }
        public enum FacingDirections { West, East }
        public enum CharacterDimensions { Type2D, Type3D }

        public CharacterTypes CharacterType = CharacterTypes.AI;
        public string PlayerID = "";
        public CharacterDimensions CharacterDimension;
        public GameObject CharacterModel;
        public GameObject CameraTarget;
        public Health CharacterHealth;
        public AIBrain CharacterBrain;
        public bool SendStateChangeEvents = true;
        public bool RunAnimatorSanityChecks;

        [System.NonSerialized] public MMStateMachine<CharacterStates.MovementStates> MovementState;
        [System.NonSerialized] public MMStateMachine<CharacterStates.CharacterConditions> ConditionState;
        [System.NonSerialized] public CharacterStates CharacterState;
        [System.NonSerialized] public CharacterOrientation2D Orientation2D;
        [System.NonSerialized] public Animator _animator;
        [System.NonSerialized] public HashSet<int> _animatorParameters = new HashSet<int>();

        public InputManager LinkedInputManager { get; protected set; }

        [System.NonSerialized] protected CharacterAbility[] _abilities = new CharacterAbility[0];
        [System.NonSerialized] protected TopDownController _controller;
        [System.NonSerialized] protected CharacterPersistence _characterPersistence;
        [System.NonSerialized] protected bool _abilitiesCachedOnce;

        protected virtual void Awake() => Initialization();

        protected virtual void Initialization()
        {
            MovementState = new MMStateMachine<CharacterStates.MovementStates>(gameObject, SendStateChangeEvents);
            ConditionState = new MMStateMachine<CharacterStates.CharacterConditions>(gameObject, SendStateChangeEvents);
            CharacterState = new CharacterStates();
            SetInputManager();
            _controller = GetComponent<TopDownController>();
            if (CharacterHealth == null) CharacterHealth = GetComponent<Health>();
            if (CharacterBrain == null) CharacterBrain = GetComponentInChildren<AIBrain>();
            if (CharacterBrain != null) CharacterBrain.Owner = gameObject;
            if (CameraTarget == null) CameraTarget = gameObject;
            CacheAbilitiesAtInit();
            Orientation2D = FindAbility<CharacterOrientation2D>();
            _characterPersistence = FindAbility<CharacterPersistence>();
            AssignAnimator();
        }

        /// <summary>
        /// This is empty in this stub. The engine's Character subscribes OnDeath and OnHit to its
        /// Health's death and hit events when enabled, so those two handlers are never called here.
        /// </summary>
        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        public virtual void CacheAbilitiesAtInit()
        {
            if (_abilitiesCachedOnce) return;
            CacheAbilities();
        }

        /// <summary>The abilities on this object and its children that belong to this character.</summary>
        public virtual void CacheAbilities()
        {
            _abilities = GetComponentsInChildren<CharacterAbility>(true).Where(a => a.GetComponentInParent<Character>(true) == this).ToArray();
            _abilitiesCachedOnce = true;
        }

        /// <summary>The first cached ability of the type; the cache is rebuilt once if none matches.</summary>
        public T FindAbility<T>() where T : CharacterAbility
        {
            CacheAbilitiesAtInit();
            var found = _abilities.OfType<T>().FirstOrDefault();
            if (found != null) return found;
            CacheAbilities();
            return _abilities.OfType<T>().FirstOrDefault();
        }

        public virtual void AssignAnimator(bool forceAssignation = false)
        {
            if (_animator != null && !forceAssignation) return;
            _animator = GetComponentInChildren<Animator>();
            // In the engine, AssignAnimator also registers the character's own animator
            // parameters, such as Grounded, Alive and Idle, into this set. This stub only finds an
            // Animator and empties the set, so only abilities add to it.
            _animatorParameters = new HashSet<int>();
        }

        /// <summary>Links the first input manager with this character's PlayerID (none for an AI).</summary>
        public virtual void SetInputManager()
        {
            if (CharacterType == CharacterTypes.AI)
            {
                SetInputManager(null);
                return;
            }
            SetInputManager(FindObjectsByType<InputManager>(FindObjectsSortMode.None).FirstOrDefault(m => m.PlayerID == PlayerID));
        }

        public virtual void SetInputManager(InputManager inputManager)
        {
            LinkedInputManager = inputManager;
            foreach (var ability in _abilities) ability.SetInputManager(inputManager);
        }

        public virtual void ResetInput() => LinkedInputManager?.ResetInput();

        protected virtual void Update() => EveryFrame();

        protected virtual void EveryFrame()
        {
            if (ConditionState == null) return;
            EarlyProcessAbilities();
            ProcessAbilities();
            LateProcessAbilities();
            UpdateAnimators();
        }

        protected virtual void EarlyProcessAbilities()
        {
            foreach (var ability in _abilities)
                if (ability != null && ability.enabled && ability.AbilityInitialized) ability.EarlyProcessAbility();
        }

        protected virtual void ProcessAbilities()
        {
            foreach (var ability in _abilities)
                if (ability != null && ability.enabled && ability.AbilityInitialized) ability.ProcessAbility();
        }

        protected virtual void LateProcessAbilities()
        {
            foreach (var ability in _abilities)
                if (ability != null && ability.enabled && ability.AbilityInitialized) ability.LateProcessAbility();
        }

        protected virtual void UpdateAnimators()
        {
            if (_animator == null) return;
            foreach (var ability in _abilities)
                if (ability != null && ability.enabled && ability.AbilityInitialized) ability.UpdateAnimator();
        }

        public virtual void Freeze()
        {
            if (_controller != null)
            {
                _controller.SetGravityActive(false);
                _controller.SetMovement(Vector2.zero);
            }
            ConditionState.ChangeState(CharacterStates.CharacterConditions.Frozen);
        }

        public virtual void UnFreeze()
        {
            if (ConditionState.CurrentState != CharacterStates.CharacterConditions.Frozen) return;
            if (_controller != null) _controller.SetGravityActive(true);
            ConditionState.ChangeState(CharacterStates.CharacterConditions.Normal);
        }

        /// <summary>Puts every ability back to its reset state and zeroes the controller's movement.</summary>
        public virtual void Reset()
        {
            if (_controller != null) _controller.SetMovement(Vector2.zero);
            foreach (var ability in _abilities)
                if (ability != null && ability.enabled) ability.ResetAbility();
        }

        protected virtual void OnDeath() { }

        protected virtual void OnHit() { }
    }

    public partial class CharacterAbility : TopDownMonoBehaviour
    {
        public bool AbilityPermitted = true;

        public bool AbilityInitialized { get; protected set; }
        public virtual bool AbilityAuthorized => AbilityPermitted;

        [System.NonSerialized] protected Character _character;
        [System.NonSerialized] protected TopDownController _controller;
        [System.NonSerialized] protected Health _health;
        [System.NonSerialized] protected InputManager _inputManager;
        [System.NonSerialized] protected Animator _animator;
        [System.NonSerialized] protected MMStateMachine<CharacterStates.MovementStates> _movement;
        [System.NonSerialized] protected MMStateMachine<CharacterStates.CharacterConditions> _condition;
        [System.NonSerialized] Health _deathSource;

        protected virtual void Awake() => PreInitialization();

        protected virtual void Start() => Initialization();

        protected virtual void PreInitialization()
        {
            _character = GetComponentInParent<Character>();
        }

        protected virtual void Initialization()
        {
            if (_character == null) _character = GetComponentInParent<Character>();
            if (_character != null)
            {
                _controller = _character.GetComponent<TopDownController>();
                _health = _character.CharacterHealth;
                _inputManager = _character.LinkedInputManager;
                _animator = _character._animator;
                _movement = _character.MovementState;
                _condition = _character.ConditionState;
            }
            if (_controller == null) _controller = GetComponentInParent<TopDownController>();
            if (_health == null) _health = GetComponentInParent<Health>();
            if (_animator != null) InitializeAnimatorParameters();
            AbilityInitialized = true;
            BindDeath();
        }

        void BindDeath()
        {
            if (_deathSource == _health) return;
            if (_deathSource != null) _deathSource.OnDeath -= OnDeath;
            _deathSource = _health;
            if (_deathSource != null) _deathSource.OnDeath += OnDeath;
        }

        protected virtual void OnEnable()
        {
            if (AbilityInitialized) BindDeath();
        }

        protected virtual void OnDisable()
        {
            if (_deathSource != null) _deathSource.OnDeath -= OnDeath;
            _deathSource = null;
        }

        public virtual void SetInputManager(InputManager inputManager) => _inputManager = inputManager;

        public virtual void EarlyProcessAbility() => InternalHandleInput();

        protected virtual void InternalHandleInput()
        {
            if (_inputManager == null) return;
            HandleInput();
        }

        protected virtual void HandleInput() { }

        public virtual void ProcessAbility() { }

        public virtual void LateProcessAbility() { }

        public virtual void UpdateAnimator() { }

        public virtual void ResetAbility() { }

        protected virtual void InitializeAnimatorParameters() { }

        protected virtual void RegisterAnimatorParameter(string parameterName, AnimatorControllerParameterType parameterType, out int parameter)
        {
            parameter = Animator.StringToHash(parameterName);
            if (_animator != null && _animator.MMHasParameterOfType(parameterName, parameterType)) _character?._animatorParameters.Add(parameter);
        }

        protected virtual void StopAbilityUsedSfx() { }

        protected virtual void OnDeath() { }
    }

    public partial class CharacterMovement : CharacterAbility
    {
        public float WalkSpeed = 6f;
        public float IdleThreshold = 0.05f;
        public bool ScriptDrivenInput;
        public bool ShouldSetMovement = true;

        public float MovementSpeedMultiplier { get; set; } = 1f;
        public bool MovementForbidden { get; set; }

        protected float _movementSpeed;
        protected float _horizontalMovement;
        protected float _verticalMovement;
        protected int _speedAnimationParameter;
        protected int _walkingAnimationParameter;
        protected int _idleAnimationParameter;

        protected override void Initialization()
        {
            base.Initialization();
            if (_movement != null && _movement.CurrentState == CharacterStates.MovementStates.Null) _movement.ChangeState(CharacterStates.MovementStates.Idle);
            ResetAbility();
        }

        public override void ResetAbility()
        {
            _movementSpeed = WalkSpeed;
            _horizontalMovement = 0f;
            _verticalMovement = 0f;
        }

        public virtual void SetHorizontalMovement(float value) => _horizontalMovement = value;

        public virtual void SetVerticalMovement(float value) => _verticalMovement = value;

        protected override void HandleInput()
        {
            if (ScriptDrivenInput) return;
            _horizontalMovement = _inputManager.PrimaryMovement.x;
            _verticalMovement = _inputManager.PrimaryMovement.y;
        }

        public override void ProcessAbility()
        {
            base.ProcessAbility();
            HandleFrozen();
            if (!AbilityAuthorized || _condition == null ||
                (_condition.CurrentState != CharacterStates.CharacterConditions.Normal && _condition.CurrentState != CharacterStates.CharacterConditions.ControlledMovement))
                return;
            HandleDirection();
            HandleMovement();
            Feedbacks();
        }

        protected virtual void HandleFrozen()
        {
            if (_condition == null) return;
            if (_condition.CurrentState == CharacterStates.CharacterConditions.Frozen)
            {
                _horizontalMovement = 0f;
                _verticalMovement = 0f;
                SetMovement();
            }
        }

        protected virtual void HandleDirection() { }

        protected virtual void CheckJustGotGrounded() { }

        /// <summary>
        /// The engine's CharacterMovement eases speed through acceleration and deceleration and
        /// uses more movement states. This stub hands the clamped input times WalkSpeed and the
        /// multiplier to the controller at once, and switches only between Idle and Walking.
        /// </summary>
        protected virtual void HandleMovement()
        {
            if (!AbilityAuthorized || _condition.CurrentState != CharacterStates.CharacterConditions.Normal) return;
            if (MovementForbidden)
            {
                _horizontalMovement = 0f;
                _verticalMovement = 0f;
            }
            if (_controller.CurrentMovement.magnitude > IdleThreshold && _movement.CurrentState == CharacterStates.MovementStates.Idle)
                _movement.ChangeState(CharacterStates.MovementStates.Walking);
            if (_movement.CurrentState == CharacterStates.MovementStates.Walking && _controller.CurrentMovement.magnitude <= IdleThreshold)
                _movement.ChangeState(CharacterStates.MovementStates.Idle);
            if (ShouldSetMovement) SetMovement();
        }

        /// <summary>Input (clamped to length 1) times the movement speed and multiplier, handed to the controller.</summary>
        protected virtual void SetMovement()
        {
            if (_controller == null) return;
            var input = Vector2.ClampMagnitude(new Vector2(_horizontalMovement, _verticalMovement), 1f);
            _controller.SetMovement(input * (_movementSpeed * MovementSpeedMultiplier));
        }

        protected virtual void Feedbacks() { }

        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("Speed", AnimatorControllerParameterType.Float, out _speedAnimationParameter);
            RegisterAnimatorParameter("Walking", AnimatorControllerParameterType.Bool, out _walkingAnimationParameter);
            RegisterAnimatorParameter("Idle", AnimatorControllerParameterType.Bool, out _idleAnimationParameter);
        }

        public override void UpdateAnimator()
        {
            _animator.UpdateAnimatorFloat(_speedAnimationParameter, _controller != null ? _controller.CurrentMovement.magnitude : 0f, _character._animatorParameters, _character.RunAnimatorSanityChecks);
            _animator.UpdateAnimatorBool(_walkingAnimationParameter, _movement.CurrentState == CharacterStates.MovementStates.Walking, _character._animatorParameters, _character.RunAnimatorSanityChecks);
            _animator.UpdateAnimatorBool(_idleAnimationParameter, _movement.CurrentState == CharacterStates.MovementStates.Idle, _character._animatorParameters, _character.RunAnimatorSanityChecks);
        }

        protected override void OnDeath()
        {
            base.OnDeath();
            _horizontalMovement = 0f;
            _verticalMovement = 0f;
            SetMovement();
        }
    }

    public partial class CharacterOrientation2D : CharacterAbility
    {
        /// <summary>Turns the model (or this object) to face east or west by the sign of its x scale.</summary>
        public virtual void Face(Character.FacingDirections direction)
        {
            bool right = direction == Character.FacingDirections.East;
            var character = _character != null ? _character : GetComponentInParent<Character>();
            var model = character != null && character.CharacterModel != null ? character.CharacterModel.transform : transform;
            var scale = model.localScale;
            scale.x = Mathf.Abs(scale.x) * (right ? 1f : -1f);
            model.localScale = scale;
        }
    }

    public partial class CharacterPersistence : CharacterAbility { }

    public partial class CharacterHandleWeapon : CharacterAbility
    {
        protected override void Initialization()
        {
            base.Initialization();
            // Setup is empty in this stub. The engine's Setup finds the weapon attachment and
            // equips the initial weapon.
            Setup();
        }

        /// <summary>Readies the weapons this ability holds.</summary>
        public virtual void Setup() { }

        public override void ProcessAbility()
        {
            base.ProcessAbility();
            HandleCharacterState();
        }

        protected virtual void HandleCharacterState() { }
    }
}
