/*
 * Adapts a TopDownEngine Character into an enemy whose stats and lifecycle are driven by a
 * BaseEnemyPresenter on the same object. Initialization collects sibling components and builds the
 * AI brain. Awake subscribes to the presenter's streams, which push max health, health, speed,
 * armour, attack power, reward experience and drop bonus into the engine components and fields.
 * Presenter spawn, death, damage, freeze and unfreeze events are replayed on the character. The
 * health component's own death is reported back to the presenter, and the presenter is released
 * after the destruction delay.
 */
using Cysharp.Threading.Tasks;
using TALNENIX.Common;
using TALNENIX.Loot;
using TALNENIX.Model;
using Dradaria;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using R3.Triggers;
using UnityEngine;
using UnityEngine.InputSystem;

namespace TALNENIX.World
{
    public class EnemyActor : Character
    {
        /// <summary>
        /// Instantiated as a child only when no CharacterBrain is already assigned at
        /// initialization.
        /// </summary>
        public AIBrain enemyBrainPrefab;

        public float AttackPower => attackPower;
        /// <summary>
        /// Turning the brain on from off also resets it, so it restarts from its initial state
        /// instead of resuming; turning it off, or setting the same value, only stores the flag.
        /// </summary>
        public bool ActiveBrain
        {
            get => CharacterBrain.BrainActive;
            set
            {
                if(!CharacterBrain.BrainActive && value )
                {
                    CharacterBrain.ResetBrain();
                }
                CharacterBrain.BrainActive = value;
            }
        }

        /// <summary>
        /// Seeds both BrainActive and ResetBrainOnStart of a newly instantiated brain.
        /// </summary>
        public bool brainActiveDefault = true;

        BaseEnemyPresenter enemyPresenter;
        LootActor lootActor;
        ExpLootActor expLootActor;
        AgentMovement agentMovement;
        EnemyAuthoring enemyAuthoring;
        /// <summary>
        /// Latest values pushed by the presenter; rewardExp and dropRateBonus are read only when
        /// loot spawns in OnDeathEvent.
        /// </summary>
        float attackPower;
        float rewardExp;
        float dropRateBonus;

        protected override void Awake()
        {
            base.Awake();
            // Subscribing needs enemyPresenter, which is only assigned in Initialization; while it
            // is null the method returns without subscribing anything.
            SubscribePresenterEvents();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Paired with the removal in OnDisable so re-enabling the object does not register the
            // death handler twice.
            CharacterHealth.OnDeath += OnHealthDeath;
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            CharacterHealth.OnDeath -= OnHealthDeath;
        }

        public void Kill()
        {
            // Goes through the presenter with the same request as OnHealthDeath, so a forced kill
            // is reported the same way as a death from damage.
            enemyPresenter.Death(new RequestDeathEnemy(enemyPresenter.Id), true);
        }
        /// <summary>
        /// Stops gravity and zeroes movement before switching to Frozen, and mirrors the flag into
        /// the authoring's frozen state, which is read, changed and written back as a whole.
        /// </summary>
        public override void Freeze()
        {
            if (_controller != null)
            {
                _controller.SetGravityActive(false);
                _controller.SetMovement(Vector2.zero);
            }
            ConditionState.ChangeState(CharacterStates.CharacterConditions.Frozen);
            
            if (enemyAuthoring != null && enemyAuthoring.HasEntityFrozenState)
            {
                var frozenState = enemyAuthoring.EntityFrozenState;
                frozenState.IsFrozen = true;
                enemyAuthoring.EntityFrozenState = frozenState;
            }
        }
        public override void UnFreeze()
        {
            // Only leaves Frozen; an enemy in any other condition, such as Dead, is left untouched
            // by a stray unfreeze.
            if(ConditionState.CurrentState == CharacterStates.CharacterConditions.Frozen)
            {
                _controller.SetGravityActive(true);
                ConditionState.ChangeState(CharacterStates.CharacterConditions.Normal);
                
                if (enemyAuthoring != null && enemyAuthoring.HasEntityFrozenState)
                {
                    var frozenState = enemyAuthoring.EntityFrozenState;
                    frozenState.IsFrozen = false;
                    enemyAuthoring.EntityFrozenState = frozenState;
                }
            }
        }

        protected override void Initialization()
        {
            if (!Application.isPlaying) { return; }
            enemyPresenter = GetComponent<BaseEnemyPresenter>();
            // Without a presenter the method returns before the state machines, controller and
            // brain are set up, and SubscribePresenterEvents later does nothing.
            if (enemyPresenter == null)
            {
                D.Warn($"{name} has no BaseEnemyPresenter component.");
                return; 
            }

            // Builds the state machines and input manager here instead of calling the base
            // Initialization.
            CharacterDimension = CharacterDimensions.Type2D;
            MovementState = new MMStateMachine<CharacterStates.MovementStates>(gameObject, SendStateChangeEvents);
            ConditionState = new MMStateMachine<CharacterStates.CharacterConditions>(gameObject, SendStateChangeEvents);
            SetInputManager();
            CharacterState = new CharacterStates();

            // Each reference is looked up only when not already assigned, so values set in the
            // inspector are kept.
            if (_controller == null)
            {
                _controller = GetComponent<TopDownController>();
            }
            if (CharacterHealth == null)
            {
                CharacterHealth = GetComponent<Health>();
            }
            if (agentMovement == null)
            {
                agentMovement = GetComponent<AgentMovement>();
            }
            if (enemyAuthoring == null)
            {
                enemyAuthoring = GetComponent<EnemyAuthoring>();
            }
            CacheAbilitiesAtInit();

            if (CharacterBrain == null)
            {
                // The prefab is cloned as a child and bound to this object; its shoot action is
                // then pointed at this character's weapon ability so the clone fires the enemy's
                // own weapon.
                CharacterBrain = Instantiate(enemyBrainPrefab, transform);
                CharacterBrain.Owner = gameObject;

                CharacterBrain.BrainActive = brainActiveDefault;
                CharacterBrain.ResetBrainOnStart = brainActiveDefault;
                
                if (CharacterBrain.gameObject != null)
                {
                    AIActionShoot2D aiActionShoot2D = CharacterBrain.gameObject.GetComponent<AIActionShoot2D>();
                    CharacterHandleWeapon characterHandleWeapon = GetComponent<CharacterHandleWeapon>();

                    if (aiActionShoot2D != null && characterHandleWeapon != null)
                    {
                        aiActionShoot2D.TargetHandleWeaponAbility = characterHandleWeapon;
                    }
                }

                // Reset only when active; an inactive brain is reset later when ActiveBrain is set
                // to true.
                if (CharacterBrain.BrainActive) { CharacterBrain.ResetBrain(); }
            }
            Orientation2D = FindAbility<CharacterOrientation2D>();
            _characterPersistence = FindAbility<CharacterPersistence>();
            AssignAnimator(false);
            lootActor = GetComponent<LootActor>();
            expLootActor = GetComponent<ExpLootActor>();
        }

        void SubscribePresenterEvents()
        {
            if(enemyPresenter == null) { return; }
            enemyPresenter.OnSpawn.AsObservable()
                .Subscribe(_=> OnSpawnEvent())
                .AddTo(this);

            enemyPresenter.OnDeath.AsObservable()
               .Subscribe(_=> OnDeathEvent())
               .AddTo(this);


            enemyPresenter.MaxHealth.AsObservable()
                .Subscribe(OnMaxHealthUpdate)
                .AddTo(this);

            enemyPresenter.Health.AsObservable()
                .Subscribe(OnHealthUpdate)
                .AddTo(this);

            enemyPresenter.MovementSpeed.AsObservable()
               .Subscribe(OnMovementSpeedUpdate)
               .AddTo(this);

            enemyPresenter.Armour.AsObservable()
                .Subscribe(OnArmourUpdate)
                .AddTo(this);

            enemyPresenter.AttackPower.AsObservable()
               .Subscribe((value) => { 
                   attackPower = value; })
               .AddTo(this);

            enemyPresenter.RewardExp.AsObservable()
               .Subscribe((value) => {
                   rewardExp = value; })
               .AddTo(this);
            
            enemyPresenter.DropRateBonus.AsObservable()
               .Subscribe((value) => {
                   dropRateBonus = value; })
               .AddTo(this);

            enemyPresenter.OnDamage.AsObservable()
                .Subscribe(OnDamage)
                .AddTo(this);

            // Forwarded to the overrides above, which also update the authoring frozen state.
            enemyPresenter.OnFreeze.AsObservable()
                .Subscribe(_ => Freeze()).AddTo(this);
            enemyPresenter.OnUnfreeze.AsObservable()
                .Subscribe(_ => UnFreeze()).AddTo(this);

        }

        void OnMaxHealthUpdate(float value)
        {
            // Keeps the engine from restoring InitialHealth when the object is re-enabled, leaving
            // current health under presenter control.
            CharacterHealth.ResetHealthOnEnable = false;
            CharacterHealth.InitialHealth = value;
            CharacterHealth.MaximumHealth = value;
            // Re-applies the presenter's current health after the limits change: max going from
            // 100 to 150 with presenter health 80 gives 80 of 150.
            CharacterHealth.SetHealth(enemyPresenter.Health.Value);
        }

        void OnHealthUpdate(float value)
        {
            CharacterHealth.SetHealth(value);
        }

        void OnMovementSpeedUpdate(float value)
        {
            // Speed is written to all three places the movement component keeps it; enemies
            // without AgentMovement ignore speed changes.
            if(agentMovement != null)
            {
                agentMovement.WalkSpeed = value;
                agentMovement.MovementSpeed = value;
                agentMovement.SetMovementSpeed(value);
            }
        }
        void OnArmourUpdate(float value)
        {
            if (CharacterHealth.TargetDamageResistanceProcessor != null)
            {
                // Armour overwrites the flat reduction of every resistance entry rather than
                // adding to it, so armour 5 gives each entry a flat reduction of 5.
                foreach (var damageResistance in CharacterHealth.TargetDamageResistanceProcessor.DamageResistanceList)
                {
                    damageResistance.FlatDamageReduction = value; 
                }
            }
        }

        void OnSpawnEvent()
        {
            // Re-enables the brain that OnDeathEvent disabled before resetting it, then revives
            // health and returns both state machines to their starting states.
            if (CharacterBrain)
            {
                CharacterBrain.enabled = true;
                CharacterBrain.ResetBrain();
            }
            if (CharacterHealth)
            {
                CharacterHealth.Revive();
            }
            ConditionState.ChangeState(CharacterStates.CharacterConditions.Normal);
            MovementState.ChangeState(CharacterStates.MovementStates.Idle);
            Reset();
        }

        void OnDeathEvent()
        {
            // Kills the health component only while it still has health, so a death that began
            // there is not killed again.
            if (CharacterHealth.CurrentHealth > 0)
            {
                CharacterHealth.Kill();
            }
            if (CharacterBrain != null)
            {
                CharacterBrain.TransitionToState("");
                CharacterBrain.enabled = false;
            }
            // Keeps the falling-into-hole movement state so it is not overwritten by Idle.
            if(MovementState.CurrentState != CharacterStates.MovementStates.FallingDownHole)
            {
                MovementState.ChangeState(CharacterStates.MovementStates.Idle);
            }
            // Loot uses the latest presenter values: the drop-rate bonus for items and the reward
            // experience for experience loot.
            if(lootActor)
            {
                lootActor.SpawnLoot(dropRateBonus);
            }
            if(expLootActor)
            {
                expLootActor.SpawnLoot(rewardExp);
            }
        }

        void OnDamage(RequestDamageEnemy request)
        {
            // Damage is ignored once health is at or below zero.
            if(CharacterHealth.CurrentHealth <= 0) { return; }
            CharacterHealth.Damage(request.Damage, request.From, request.FlickerDuration, request.InvincibilityDuration, request.DamageDirection);

            if (request.KnockbackForce <= 0) { return; } // 넉백 값이 0보다 작을수 있음
            // Knockback needs a positive force, no zero-damage immunity case and the health's
            // permission; the direction is normalized, so only KnockbackForce sets its strength.
            if (CharacterHealth.ImmuneToKnockbackIfZeroDamage && request.Damage == 0) { return; }

            if (CharacterHealth.CanGetKnockback(null))
            {
                TopDownController component = GetComponent<TopDownController>();
                if (component != null)
                {
                    component.Impact(request.DamageDirection.normalized
, request.KnockbackForce);
                }
            }
        }

        void OnHealthDeath()
        {
            // Reports the engine's death to the presenter, then releases the presenter 0.01
            // seconds after DelayBeforeDestruction, so a 0.5 s delay gives release at 0.51 s.
            var request = new RequestDeathEnemy(enemyPresenter.Id);
            enemyPresenter.Death(request, true);

            UniTask.Delay(System.TimeSpan.FromSeconds(CharacterHealth.DelayBeforeDestruction + 0.01f))
                .ContinueWith(() => enemyPresenter.Release())
                .ToCoroutine();
        }
    }
}
