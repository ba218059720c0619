/*
 * Runs a timed power-up for the hero. Input from the hero's input manager calls UsePowerUp, which
 * checks game, dungeon and dialogue state, spends one item from a lazily cloned counter and starts
 * the effect. While the effect is active, ProcessAbility is called from outside each cycle; it
 * keeps the speed multiplier and damage immunity applied, plays the update feedback and counts the
 * remaining time down until StopPowerUp reverts everything. Start and stop toggle the bullet
 * reflector, enemy pusher and magnet range together. Initialize must run before any of this, and a
 * static use count shared by every instance limits uses per dungeon.
 */
using System;
using System.Linq;
using Welnoria;
using Welnoria.Attributes;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using Dradaria;
using R3;
using Spine;
using MoreMountains.TopDownEngine;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using UnityEngine;
using Event = Spine.Event;
using static MoreMountains.TopDownEngine.CharacterStates;

///海王星的能力 黄金鱼
namespace TALNENIX.World
{
    /// <summary>
    /// Both components are looked up on this same object in Initialize and are switched on and off
    /// together by StartPowerUp and StopPowerUp.
    /// </summary>
    [RequireComponent(typeof(BulletReflector), typeof(EnemyPusher))]
    public class GoldFishPower : MonoBehaviour
    {
        private const int GoldFishCutSceneChannel = 1;
        public MMF_Player OnStartFeedbacks;
        public MMF_Player OnStopFeedbacks;
        public MMF_Player OnUpdateFeedback;
        /// <summary>
        /// Movement speed multiplier, reapplied every cycle while the power is active; StopPowerUp
        /// sets it back to 1.
        /// </summary>
        public float speedFactor = 1.5f;
        /// <summary>
        /// Seconds added to the remaining time on each successful start, so uses made while the
        /// power is active stack.
        /// </summary>
        public float duration = 20f;
        /// <summary>
        /// Factor applied to the magnet range once when the power turns on, and again after the
        /// magnet stat changes during the power.
        /// </summary>
        public float magneticMultiplier = 10f;
        public DataLibrary dataLibrary;
        /// <summary>
        /// Asset whose runtime clone holds the number of items owned; AddCount and SubCount create
        /// that clone on first use.
        /// </summary>
        public CounterVariable goldFishCount;
        protected HeroActor _actor;
        protected Health _health;
        protected CharacterMovement _actorMovement;
         protected HeroMagneticEnabler _magneticEnabler;
        protected MMStateMachine<MovementStates> _movement;
        protected Animator _animator;
        protected BulletReflector _bulletReflector;
        protected EnemyPusher _enemyPusher;
        // Animation parameters
        protected const string _superInvincibleAnimationParameterName = "Running";

        protected int _superInvincibleAnimationParameter;
        

        /// <summary>
        /// Seconds left; grows by duration on each start and is set to zero by StopPowerUp.
        /// </summary>
        protected float _abilityRemainingTime;
        private static int _dungeonUseCount;
        public static event Action<int> OnDungeonUseCountChanged;
        /// <summary>
        /// Static, so every instance shares one count; the setter raises OnDungeonUseCountChanged
        /// only when the value actually changes.
        /// </summary>
        public static int DungeonUseCount
        {
            get => _dungeonUseCount;
            set
            {
                if (_dungeonUseCount == value) return;
                _dungeonUseCount = value;
                OnDungeonUseCountChanged?.Invoke(_dungeonUseCount);
            }
        }
        
        /// <summary>
        /// Dungeon state seen in the previous cycle, compared with the current one to detect entry
        /// into a running dungeon.
        /// </summary>
        protected bool _wasInActiveDungeon;
        public bool IsAbilityPlaying => _isAbilityPlaying;
        /// <summary>
        /// True only while the actor exists, is not paused, has an input manager and health above
        /// zero, the game is not paused, and a dungeon manager exists that is not paused and is
        /// neither failed nor cleared.
        /// </summary>
        public bool AbilityAuthorized =>
            // as long as the character is not paused
            _actor != null && _actor.ConditionState.CurrentState != CharacterStates.CharacterConditions.Paused &&
            _actor.LinkedInputManager != null && // and not Paused
            MMPersistentSingleton<GameManager>.HasInstance &&
            !MMPersistentSingleton<GameManager>.Instance.Paused && _actor.CharacterHealth.CurrentHealth > 0 &&
            // and only while a dungeon is running
            (MMSingleton<DungeonManager>.HasInstance &&
             !MMSingleton<DungeonManager>.Instance.IsPaused && MMSingleton<DungeonManager>.Instance.CurrentDungeonState != DungeonState.DungeonFail &&
             MMSingleton<DungeonManager>.Instance.CurrentDungeonState != DungeonState.DungeonClear);

        /// <summary>
        /// Uses the same dungeon-state test as AbilityAuthorized but without the pause checks, so
        /// entering a dungeon is still detected while paused.
        /// </summary>
        private bool IsInActiveDungeon()
        {
            return MMSingleton<DungeonManager>.HasInstance &&
                   MMSingleton<DungeonManager>.Instance.CurrentDungeonState != DungeonState.DungeonFail &&
                   MMSingleton<DungeonManager>.Instance.CurrentDungeonState != DungeonState.DungeonClear;
        }

        protected bool _isAbilityPlaying;

        protected IDisposable _goldFishPowerSubscription;

        /// <summary>
        /// Resolves the hero from the parent hierarchy, then wires the input, child components,
        /// feedbacks and magnet stat listener; it must run before ProcessAbility or UsePowerUp.
        /// </summary>
        public void Initialize()
        {
            _isAbilityPlaying = false;

            _actor = gameObject.GetComponentInParent<HeroActor>();
            _health = _actor.CharacterHealth;
            _movement = _actor.MovementState;
            _actorMovement = _actor?.FindAbility<CharacterMovement>();
           _magneticEnabler = _actor?.GetComponentInChildren<HeroMagneticEnabler>();

            // components
            _bulletReflector = GetComponent<BulletReflector>();
            _enemyPusher = GetComponent<EnemyPusher>();

            // record
            if (_actor.LinkedInputManager is TALNENIXInputManager talneNixInputManager)
            {
                // Disposing the earlier subscription keeps a repeated Initialize from calling
                // UsePowerUp twice per input; AddTo ties the new subscription to this component's
                // lifetime.
                _goldFishPowerSubscription?.Dispose();
                _goldFishPowerSubscription = talneNixInputManager.UseGoldFishPower
                    .AsObservable()
                    .Subscribe(_ => { UsePowerUp(); })
                    .AddTo(this);
            }

            // we initialize the animator parameters
            BindAnimator();

            if (_bulletReflector != null)
            {
                _bulletReflector.Initialize(_actor);
            }
            if (_enemyPusher != null)
            {
                _enemyPusher.Initialize(_actor);
            }
            if (OnStartFeedbacks)
            {
                OnStartFeedbacks.Initialization();
            }
            if (OnStopFeedbacks)
            {
                OnStopFeedbacks.Initialization();
            }
            if (OnUpdateFeedback)
            {
                OnUpdateFeedback.Initialization();
            }
            // 监听磁铁范围变化
            if (_actor.runtimeStats.Records.TryGetValue(Constant.HeroStat.MAGNETIC_DISTANCE_DEF_ID, out var record))
            {
                // When the magnet distance stat changes during the power-up, the enabler's range
                // is reset to its base and multiplied again, so the change does not drop the
                // boost.
                record.OnValueChanged
                    .Subscribe(selector =>
                    {
                        if (_isAbilityPlaying && _magneticEnabler != null)
                        {
                            // 磁铁开启后，重置为默认范围再乘以倍率
                            _magneticEnabler.ResetRange();
                            _magneticEnabler.MultiplyRange(magneticMultiplier);
                        }
                    })
                    .AddTo(this);
            }
        }

        /// <summary>
        /// Uses the actor's animator, asking the actor to assign one first if it has none;
        /// parameters are registered only when an animator was found.
        /// </summary>
        void BindAnimator()
        {
            if (_actor._animator == null)
            {
                _actor.AssignAnimator();
            }

            this._animator = _actor._animator;
            // we initialize the animator parameters
            if (_animator != null)
            {
                InitializeAnimatorParameters();
            }
        }

        /// <summary>
        /// Each cycle, resets the use count when a new dungeon starts and ticks down the active power up.
        /// </summary>
        public virtual void ProcessAbility()
        {
            // Reset use count if player enters a new dungeon
            bool isInDungeon = IsInActiveDungeon();
            // Resets the shared count only on the cycle in which the hero goes from outside to
            // inside a running dungeon, not on every cycle spent inside.
            if (isInDungeon && !_wasInActiveDungeon)
            {
                DungeonUseCount = 0;
            }

            _wasInActiveDungeon = isInDungeon;

            // Unauthorized cycles neither apply effects nor use up time, so the timer halts while
            // the game or dungeon is paused.
            if (!AbilityAuthorized) return;

            if (!_isAbilityPlaying) return;
            // The stop happens on the first cycle after the timer has reached zero or below.
            if (_abilityRemainingTime <= 0f)
            {
                StopPowerUp();
                return;
            }

            if (_actorMovement)
            {
                _actorMovement.MovementSpeedMultiplier = speedFactor;
            }

            // Immunity and speed are set again on every active cycle rather than only once at
            // start.
            if (_health) _health.ImmuneToDamage = true;
            if ( OnUpdateFeedback )
            {
                OnUpdateFeedback.PlayFeedbacks();
            }

            _abilityRemainingTime -= Time.deltaTime * Time.timeScale;
        }

        /// <summary>
        /// Refuses only when the minimum of the owned count and the uses still left reaches the
        /// limit, which needs no uses recorded and at least the limit owned. With a limit of 3,
        /// owning 3 with 0 uses gives min(3, 3) = 3 and is refused. Owning 3 with 1 use gives
        /// min(3, 2) = 2, so the count becomes 4 and the use count drops to 0. Counts below 1 are
        /// ignored.
        /// </summary>
        public void AddCount(int count)
        {
            if (count < 1) return;
            // Lazy clone
            var goldFish = goldFishCount.runtimeClone as CounterVariable;
            // On first access a runtime copy is made from the library and seeded with the asset's
            // serialized data; later calls reuse that copy.
            if (goldFish == null)
            {
                goldFish =
                    dataLibrary.CloneDataObjectToRuntime(goldFishCount)
                        as CounterVariable;
                goldFish.SetSerializedData(goldFishCount.GetSerializedData());
            }

            int currentUseLimit;
            // The limit depends on whether the scene navigator reports a dungeon scene; when there
            // is no navigator, the other limit applies.
            if (MMPersistentSingleton<SceneNavigator>.HasInstance && MMPersistentSingleton<SceneNavigator>.Instance.IsDungeon)
            {
                currentUseLimit = Constant.GoldFish.DUNGEON_USE_LIMIT;
            }
            else
            {
                currentUseLimit = Constant.GoldFish.INFINITY_DUNGEON_USE_LIMIT;
            }
            if (Mathf.Min(goldFish.Value, currentUseLimit - (DungeonUseCount)) >= currentUseLimit)
            {
                D.Log("Cannot add GoldFish");
                return;
            }

            goldFish.Value += count;
            // Each successful add gives back one use for this dungeon, never going below zero.
            if (DungeonUseCount > 0) DungeonUseCount -= 1;
        }
        /// <summary>
        /// Removes count items and returns true, or returns false without any change when count is
        /// below 1 or more than the items owned.
        /// </summary>
        public bool SubCount(int count)
        {
            if (count < 1) return false;
            // Lazy clone
            var goldFish = goldFishCount.runtimeClone as CounterVariable;
            if (goldFish == null)
            {
                goldFish =
                    dataLibrary.CloneDataObjectToRuntime(goldFishCount)
                        as CounterVariable;
                goldFish.SetSerializedData(goldFishCount.GetSerializedData());
            }

            if (goldFish.Value < count)
            {
                D.Log("goldFishCount is less than count");
                return false;
            }

            goldFish.Value -= count;
            return true;
        }

        /// <summary>
        /// Returns silently when the actor is missing, not authorized, time is stopped, dialogue is
        /// playing, health is zero or this dungeon's use limit is reached. Otherwise it spends one
        /// item, raises the shared use count and calls StartPowerUp, which extends the time if the
        /// power is already active.
        /// </summary>
        public void UsePowerUp()
        {
            if (_actor == null) return;
            if (!AbilityAuthorized) return;
            if (Time.timeScale == 0) return;
            if (MMSingleton<DialogueManager>.HasInstance && MMSingleton<DialogueManager>.Instance.IsDialoguePlaying)
            {
                return;
            }

            // Check if health is 0
            if (_health.CurrentHealth <= 0)
            {
                D.Log("health is 0");
                return;
            }

            int currentUseLimit;
            if (MMPersistentSingleton<SceneNavigator>.HasInstance && MMPersistentSingleton<SceneNavigator>.Instance.IsDungeon)
            {
                currentUseLimit = Constant.GoldFish.DUNGEON_USE_LIMIT;
            }
            else
            {
                currentUseLimit = Constant.GoldFish.INFINITY_DUNGEON_USE_LIMIT;
            }
            if (DungeonUseCount >= currentUseLimit)
            {
                D.Log(
                    $"GoldFishPower use limit reached for this dungeon: {DungeonUseCount}/{currentUseLimit}");
                return;
            }

            if (_isAbilityPlaying)
            {
                D.Log("isAbilityPlaying - extending duration");
            }

            // The item is spent before the use count changes, so a failed spend consumes neither
            // the item nor a use.
            var result = SubCount(1);
            if (result)
            {
                DungeonUseCount++;
                StartPowerUp();
            }
        }

        /// <summary>
        /// Starts the power up. If the power up is already starting, it extends the duration.
        /// </summary>
        public void StartPowerUp()
        {
            if (_actor == null) return;
            if (!AbilityAuthorized) return;
            // Adding instead of assigning is what stacks uses: 5 seconds left plus a duration of
            // 20 gives 25.
            _abilityRemainingTime += duration;
            // spine animation
            var key = _actor.HeroData.type.ToString().ToLower();
            SkeletonAnimationPlayEvent.Trigger(key, GoldFishCutSceneChannel);
            D.Log(key);
            _animator?.CrossFade(_superInvincibleAnimationParameterName, 0);

            // The reflector, pusher and magnet turn on only at the first start, so extending the
            // power does not multiply the magnet range again.
            if (!_isAbilityPlaying)
            {
                _isAbilityPlaying = true;
                _bulletReflector?.ActivateReflection();
                _enemyPusher?.ActivatePush();
                if (_magneticEnabler)
                {
                    _magneticEnabler.MultiplyRange(magneticMultiplier);
                }
            }

            // Play feedbacks on start
            if (OnStartFeedbacks)
            {
                OnStartFeedbacks.PlayFeedbacks(transform.position);
            }

            // Running is set on every start, extensions included.
            _movement.ChangeState(MovementStates.Running);
        }

        /// <summary>
        /// Stops the gold fish power up immediately.
        /// </summary>
        public void StopPowerUp()
        {
            if (_actor == null) return;
            // When authorization fails, nothing happens at all, feedbacks included.
            if (!AbilityAuthorized) return;
            if (_isAbilityPlaying)
            {
                _abilityRemainingTime = 0f;
                _bulletReflector?.DeactivateReflection();
                _enemyPusher?.DeactivatePush();
                if (_actorMovement != null)
                {
                    _actorMovement.MovementSpeedMultiplier = 1f;
                    // Idle is set only when a movement ability was found.
                    _movement.ChangeState(MovementStates.Idle);
                }
                if (_magneticEnabler)
                {
                    _magneticEnabler.ResetRange();
                }
                if (_health) _health.ImmuneToDamage = false;
            }

            // Play feedbacks on stop
            if (OnStopFeedbacks)
            {
                // The stop feedbacks play and the flag clears even when the power was not active.
                OnStopFeedbacks.PlayFeedbacks();
            }

            _isAbilityPlaying = false;
        }


        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        private void InitializeAnimatorParameters()
        {
            // Registers the Bool parameter in the actor's list only if the animator defines it;
            // UpdateAnimator then drives it.
            _animator.AddAnimatorParameterIfExists(_superInvincibleAnimationParameterName,
                out _superInvincibleAnimationParameter,
                AnimatorControllerParameterType.Bool,
                _actor._animatorParameters);
        }

        /// <summary>
        /// Update the animator and set both trigger and bool statess
        /// </summary>
        public void UpdateAnimator()
        {
            // The parameter mirrors whether the power is active.
            _animator.UpdateAnimatorBool(_superInvincibleAnimationParameter,
                _isAbilityPlaying, _actor._animatorParameters, _actor.RunAnimatorSanityChecks);
        }
    }
}
