// Stand-in for MoreMountains.TopDownEngine's Health and damage types: Damage lowers CurrentHealth
// (through typed damages and a resistance processor), can grant invulnerability for a while, and
// kills at zero (death callbacks, events, collider/model/controller handling, destruction);
// ReceiveHealth heals up to the maximum; damage over time repeats hits on a coroutine;
// DamageType, TypedDamage (a per-frame random roll between min and max), DamageResistance and
// DamageResistanceProcessor; the damage-taken and life-cycle events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MoreMountains.Tools
{
    [Serializable]
    public partial class MMLayer
    {
        public int LayerIndex;
    }
}

namespace MoreMountains.TopDownEngine
{
    public partial class DamageType : ScriptableObject { }

    [Serializable]
    public partial class TypedDamage
    {
        public DamageType AssociatedDamageType;
        public float MinDamageCaused = 10f;
        public float MaxDamageCaused = 10f;
        public bool ForceCharacterCondition;
        public CharacterStates.CharacterConditions ForcedCondition;
        public bool DisableGravity;
        public bool ResetControllerForces;
        public float ForcedConditionDuration = 3f;
        public bool ApplyMovementMultiplier;
        public float MovementMultiplier = 0.5f;
        public float MovementMultiplierDuration = 2f;

        protected int _lastRandomFrame = -1000;
        protected float _lastRandomValue;

        /// <summary>A roll between MinDamageCaused and MaxDamageCaused, made once per frame.</summary>
        public virtual float DamageCaused
        {
            get
            {
                if (Time.frameCount == _lastRandomFrame) return _lastRandomValue;
                _lastRandomValue = Random.Range(MinDamageCaused, MaxDamageCaused);
                _lastRandomFrame = Time.frameCount;
                return _lastRandomValue;
            }
        }
    }

    public partial class DamageResistance : MonoBehaviour
    {
        /// <summary>The damage type this resistance applies to; null for untyped damage.</summary>
        public DamageType TypeResistance;
        /// <summary>
        /// Only a flat reduction exists here, and ProcessDamage ignores its type and damageApplied
        /// arguments. The engine's resistance also offers multiplier and curve modes. For example,
        /// 10 damage against a FlatDamageReduction of 4 gives 6, and against 15 it gives 0.
        /// </summary>
        public float FlatDamageReduction;

        /// <summary>The damage less the flat reduction, never below zero.</summary>
        public virtual float ProcessDamage(float damage, DamageType type, bool damageApplied) =>
            Mathf.Max(0f, damage - FlatDamageReduction);
    }

    public partial class DamageResistanceProcessor : TopDownMonoBehaviour
    {
        public List<DamageResistance> DamageResistanceList = new List<DamageResistance>();
        public bool IgnoreUnknownDamageTypes;

        protected virtual void Awake()
        {
            if (DamageResistanceList.Count == 0) DamageResistanceList = GetComponentsInChildren<DamageResistance>().ToList();
        }

        /// <summary>The untyped damage and each typed damage, each passed through the resistances of its type.</summary>
        public virtual float ProcessDamage(float damage, List<TypedDamage> typedDamages, bool damageApplied)
        {
            float total = Resist(damage, null, damageApplied, out _);
            if (typedDamages != null)
                foreach (var typedDamage in typedDamages)
                {
                    float value = Resist(typedDamage.DamageCaused, typedDamage.AssociatedDamageType, damageApplied, out bool known);
                    if (known || !IgnoreUnknownDamageTypes) total += value;
                }
            return total;
        }

        float Resist(float damage, DamageType type, bool damageApplied, out bool known)
        {
            known = false;
            foreach (var resistance in DamageResistanceList)
                if (resistance != null && resistance.TypeResistance == type)
                {
                    known = true;
                    damage = resistance.ProcessDamage(damage, type, damageApplied);
                }
            return damage;
        }
    }

    public partial class Health : TopDownMonoBehaviour
    {
        public partial class InterruptiblesDamageOverTimeCoroutine
        {
            public Coroutine DamageOverTimeCoroutine;
            public DamageType DamageOverTimeType;
        }

        public float CurrentHealth;
        public float InitialHealth = 10f;
        public float MaximumHealth = 10f;
        public bool Invulnerable;
        public bool ImmuneToDamage;
        public Health MasterHealth;
        public GameObject Model;
        public Animator TargetAnimator;
        public DamageResistanceProcessor TargetDamageResistanceProcessor;
        public MMFeedbacks DamageMMFeedbacks;
        public MMFeedbacks DeathMMFeedbacks;
        public bool FeedbackIsProportionalToDamage;
        public float KnockbackForceMultiplier = 1f;
        public bool ImmuneToKnockback;
        public bool ImmuneToKnockbackIfZeroDamage;
        public bool ResetHealthOnEnable = true;
        public bool PreventTakeSelfDamage;
        public bool DisableCollisionsOnDeath = true;
        public bool DisableChildCollisionsOnDeath;
        public bool DisableControllerOnDeath = true;
        public bool DisableModelOnDeath = true;
        public bool ChangeLayerOnDeath;
        public bool ChangeLayersRecursivelyOnDeath;
        public MMLayer LayerOnDeath = new MMLayer();
        public float DelayBeforeDestruction;
        public bool ResetColorOnRevive = true;
        public string ColorMaterialPropertyName = "_Color";
        public bool UseMaterialPropertyBlocks;

        public float LastDamage { get; set; }
        public Vector3 LastDamageDirection { get; set; }

        [NonSerialized] public Action OnDeath;
        [NonSerialized] public Action OnHit;
        [NonSerialized] public Action OnRevive;

        [NonSerialized] protected Character _character;
        [NonSerialized] protected TopDownController _controller;
        [NonSerialized] protected CharacterController _characterController;
        [NonSerialized] protected Collider2D _collider2D;
        [NonSerialized] protected Collider _collider3D;
        [NonSerialized] protected Renderer _renderer;
        [NonSerialized] protected MaterialPropertyBlock _propertyBlock;
        [NonSerialized] protected bool _hasColorProperty;
        [NonSerialized] protected Color _initialColor;
        [NonSerialized] protected int _initialLayer;
        [NonSerialized] protected Vector3 _initialPosition;
        [NonSerialized] protected bool _initialized;
        [NonSerialized] protected List<InterruptiblesDamageOverTimeCoroutine> _interruptiblesDamageOverTimeCoroutines = new List<InterruptiblesDamageOverTimeCoroutine>();
        [NonSerialized] protected List<InterruptiblesDamageOverTimeCoroutine> _damageOverTimeCoroutines = new List<InterruptiblesDamageOverTimeCoroutine>();

        protected virtual void Awake()
        {
            Initialization();
            InitializeCurrentHealth();
        }

        public virtual void Initialization()
        {
            _character = GetComponentInParent<Character>();
            if (Model != null) Model.SetActive(true);
            if (_renderer == null) _renderer = GetComponentInParent<Renderer>();
            _controller = GetComponentInParent<TopDownController>();
            _characterController = GetComponent<CharacterController>();
            _collider2D = GetComponent<Collider2D>();
            _collider3D = GetComponent<Collider>();
            if (TargetDamageResistanceProcessor == null) TargetDamageResistanceProcessor = GetComponentInChildren<DamageResistanceProcessor>();
            _interruptiblesDamageOverTimeCoroutines = new List<InterruptiblesDamageOverTimeCoroutine>();
            _damageOverTimeCoroutines = new List<InterruptiblesDamageOverTimeCoroutine>();
            _initialLayer = gameObject.layer;
            DamageMMFeedbacks?.Initialization(gameObject);
            DeathMMFeedbacks?.Initialization(gameObject);
            StoreInitialPosition();
            _initialized = true;
            DamageEnabled();
        }

        protected virtual void OnEnable()
        {
            if (ResetHealthOnEnable) InitializeCurrentHealth();
        }

        /// <summary>
        /// The damage type is ignored here and only ImmuneToKnockback counts. The engine's Health
        /// also consults ImmuneToKnockbackIfZeroDamage and its resistance processor.
        /// </summary>
        public virtual bool CanGetKnockback(DamageType typedDamage) => !ImmuneToKnockback;

        public virtual void StoreInitialPosition() => _initialPosition = transform.position;

        public virtual void InitializeCurrentHealth() => SetHealth(MasterHealth == null ? InitialHealth : MasterHealth.CurrentHealth);

        public virtual void SetHealth(float newValue)
        {
            CurrentHealth = newValue;
            UpdateHealthBar(false);
        }

        public virtual void ResetHealthToMaxHealth() => SetHealth(MaximumHealth);

        public virtual void UpdateHealthBar(bool show)
        {
            var bar = GetComponent<MMHealthBar>();
            if (bar != null) bar.UpdateBar(CurrentHealth, 0f, MaximumHealth, show);
        }

        public virtual bool CanTakeDamageThisFrame()
        {
            if (Invulnerable || ImmuneToDamage || !enabled) return false;
            if (CurrentHealth <= 0f && InitialHealth != 0f) return false;
            return true;
        }

        /// <summary>The damage plus every typed damage, or the resistance processor's result; zero while invulnerable.</summary>
        public virtual float ComputeDamageOutput(float damage, List<TypedDamage> typedDamages = null, bool damageApplied = false)
        {
            if (Invulnerable || ImmuneToDamage) return 0f;
            if (TargetDamageResistanceProcessor != null && TargetDamageResistanceProcessor.isActiveAndEnabled)
                return TargetDamageResistanceProcessor.ProcessDamage(damage, typedDamages, damageApplied);
            float total = damage;
            if (typedDamages != null)
                foreach (var typedDamage in typedDamages) total += typedDamage.DamageCaused;
            return total;
        }

        /// <summary>
        /// flickerDuration is never used in this stub, so nothing flickers on a hit. The engine's
        /// Health flickers its renderer for that long.
        /// </summary>
        public virtual void Damage(float damage, GameObject instigator, float flickerDuration, float invincibilityDuration, Vector3 damageDirection, List<TypedDamage> typedDamages = null)
        {
            if (!CanTakeDamageThisFrame()) return;
            damage = ComputeDamageOutput(damage, typedDamages, true);
            float previousHealth = CurrentHealth;
            if (MasterHealth != null)
            {
                previousHealth = MasterHealth.CurrentHealth;
                MasterHealth.SetHealth(MasterHealth.CurrentHealth - damage);
            }
            else SetHealth(CurrentHealth - damage);

            LastDamage = damage;
            LastDamageDirection = damageDirection;
            OnHit?.Invoke();

            if (invincibilityDuration > 0f)
            {
                DamageDisabled();
                StartCoroutine(DamageEnabled(invincibilityDuration));
            }

            MMDamageTakenEvent.Trigger(this, instigator, CurrentHealth, damage, previousHealth, typedDamages);
            if (TargetAnimator != null) TargetAnimator.SetTrigger("Damage");
            DamageMMFeedbacks?.PlayFeedbacks(transform.position, FeedbackIsProportionalToDamage ? damage : 1f);
            UpdateHealthBar(true);
            ComputeCharacterConditionStateChanges(typedDamages);
            ComputeCharacterMovementMultipliers(typedDamages);

            var target = MasterHealth != null ? MasterHealth : this;
            if (target.CurrentHealth <= 0f)
            {
                target.CurrentHealth = 0f;
                target.Kill();
            }
        }

        /// <summary>Forces each typed damage's condition on the character for its duration, then restores the previous one.</summary>
        protected virtual void ComputeCharacterConditionStateChanges(List<TypedDamage> typedDamages)
        {
            if (typedDamages == null || _character == null || _character.ConditionState == null || !isActiveAndEnabled) return;
            foreach (var typedDamage in typedDamages)
                if (typedDamage.ForceCharacterCondition && CurrentHealth > 0f)
                    StartCoroutine(ForceCondition(typedDamage.ForcedCondition, typedDamage.ForcedConditionDuration, typedDamage.ResetControllerForces));
        }

        IEnumerator ForceCondition(CharacterStates.CharacterConditions condition, float duration, bool resetForces)
        {
            var previous = _character.ConditionState.CurrentState;
            _character.ConditionState.ChangeState(condition);
            if (resetForces && _controller != null) _controller.SetMovement(Vector2.zero);
            yield return new WaitForSeconds(duration);
            if (_character != null && _character.ConditionState.CurrentState == condition) _character.ConditionState.ChangeState(previous);
        }

        /// <summary>Multiplies the character's movement speed for each typed damage's duration.</summary>
        protected virtual void ComputeCharacterMovementMultipliers(List<TypedDamage> typedDamages)
        {
            if (typedDamages == null || _character == null || !isActiveAndEnabled) return;
            var movement = _character.FindAbility<CharacterMovement>();
            if (movement == null) return;
            foreach (var typedDamage in typedDamages)
                if (typedDamage.ApplyMovementMultiplier) StartCoroutine(MultiplyMovement(movement, typedDamage.MovementMultiplier, typedDamage.MovementMultiplierDuration));
        }

        static IEnumerator MultiplyMovement(CharacterMovement movement, float multiplier, float duration)
        {
            movement.MovementSpeedMultiplier = multiplier;
            yield return new WaitForSeconds(duration);
            if (movement != null) movement.MovementSpeedMultiplier = 1f;
        }

        public virtual void DamageOverTime(float damage, GameObject instigator, float flickerDuration, float invincibilityDuration, Vector3 damageDirection,
            List<TypedDamage> typedDamages = null, int amountOfRepeats = 0, float durationBetweenRepeats = 1f, bool interruptible = true, DamageType damageType = null)
        {
            var entry = new InterruptiblesDamageOverTimeCoroutine { DamageOverTimeType = damageType };
            entry.DamageOverTimeCoroutine = StartCoroutine(DamageOverTimeCo(damage, instigator, flickerDuration, invincibilityDuration, damageDirection,
                typedDamages, amountOfRepeats, durationBetweenRepeats, interruptible, damageType));
            _damageOverTimeCoroutines.Add(entry);
            if (interruptible) _interruptiblesDamageOverTimeCoroutines.Add(entry);
        }

        /// <summary>One hit, then another after each interval, amountOfRepeats hits in all.</summary>
        protected virtual IEnumerator DamageOverTimeCo(float damage, GameObject instigator, float flickerDuration, float invincibilityDuration, Vector3 damageDirection,
            List<TypedDamage> typedDamages = null, int amountOfRepeats = 0, float durationBetweenRepeats = 1f, bool interruptible = true, DamageType damageType = null)
        {
            for (int i = 0; i < amountOfRepeats; i++)
            {
                Damage(damage, instigator, flickerDuration, invincibilityDuration, damageDirection, typedDamages);
                yield return new WaitForSeconds(durationBetweenRepeats);
            }
        }

        public virtual void StopAllDamageOverTime()
        {
            foreach (var entry in _damageOverTimeCoroutines)
                if (entry.DamageOverTimeCoroutine != null) StopCoroutine(entry.DamageOverTimeCoroutine);
            _damageOverTimeCoroutines.Clear();
            _interruptiblesDamageOverTimeCoroutines.Clear();
        }

        public virtual void DamageDisabled() => Invulnerable = true;

        public virtual void DamageEnabled() => Invulnerable = false;

        public virtual IEnumerator DamageEnabled(float delay)
        {
            yield return new WaitForSeconds(delay);
            Invulnerable = false;
        }

        public virtual void ReceiveHealth(float health, GameObject instigator)
        {
            if (MasterHealth != null) MasterHealth.SetHealth(Mathf.Min(MasterHealth.CurrentHealth + health, MasterHealth.MaximumHealth));
            else SetHealth(Mathf.Min(CurrentHealth + health, MaximumHealth));
            UpdateHealthBar(true);
        }

        public virtual void Kill()
        {
            if (ImmuneToDamage) return;
            if (_character != null && _character.ConditionState != null)
            {
                _character.ConditionState.ChangeState(CharacterStates.CharacterConditions.Dead);
                _character.Reset();
            }
            SetHealth(0f);
            StopAllDamageOverTime();
            DamageDisabled();
            DeathMMFeedbacks?.PlayFeedbacks(transform.position);
            if (TargetAnimator != null) TargetAnimator.SetTrigger("Death");
            OnDeath?.Invoke();
            if (_character != null && _character.CharacterType == Character.CharacterTypes.Player)
                TopDownEngineEvent.Trigger(TopDownEngineEventTypes.PlayerDeath, _character);
            MMLifeCycleEvent.Trigger(this, MMLifeCycleEventTypes.Death);

            if (DisableCollisionsOnDeath)
            {
                if (_collider2D != null) _collider2D.enabled = false;
                if (_collider3D != null) _collider3D.enabled = false;
                if (_controller != null) _controller.CollisionsOff();
                if (DisableChildCollisionsOnDeath)
                {
                    foreach (var c in GetComponentsInChildren<Collider2D>()) c.enabled = false;
                    foreach (var c in GetComponentsInChildren<Collider>()) c.enabled = false;
                }
            }
            if (ChangeLayerOnDeath)
            {
                gameObject.layer = LayerOnDeath.LayerIndex;
                if (ChangeLayersRecursivelyOnDeath) transform.ChangeLayersRecursively(LayerOnDeath.LayerIndex);
            }
            if (DisableControllerOnDeath && _controller != null) _controller.enabled = false;
            if (DisableControllerOnDeath && _characterController != null) _characterController.enabled = false;
            if (DisableModelOnDeath && Model != null) Model.SetActive(false);

            if (DelayBeforeDestruction > 0f) Invoke(nameof(DestroyObject), DelayBeforeDestruction);
            else DestroyObject();
        }

        /// <summary>
        /// Colliders, the controller, layers and health are restored, and Initialization
        /// reactivates the model. Unlike the engine's Health, this raises no MMLifeCycleEvent of
        /// type Revive, and ResetColorOnRevive has no effect because no colour is ever stored or
        /// reset.
        /// </summary>
        public virtual void Revive()
        {
            if (!_initialized) return;
            if (_collider2D != null) _collider2D.enabled = true;
            if (_collider3D != null) _collider3D.enabled = true;
            if (_controller != null)
            {
                _controller.enabled = true;
                _controller.CollisionsOn();
            }
            if (ChangeLayerOnDeath)
            {
                gameObject.layer = _initialLayer;
                if (ChangeLayersRecursivelyOnDeath) transform.ChangeLayersRecursively(_initialLayer);
            }
            Initialization();
            InitializeCurrentHealth();
            OnRevive?.Invoke();
        }

        protected virtual void DestroyObject() => Destroy(gameObject);
    }

    public partial struct MMDamageTakenEvent
    {
        public Health AffectedHealth;
        public GameObject Instigator;
        public float CurrentHealth;
        public float DamageCaused;
        public float PreviousHealth;
        public List<TypedDamage> TypedDamages;

        public static void Trigger(Health affectedHealth, GameObject instigator, float currentHealth, float damageCaused, float previousHealth, List<TypedDamage> typedDamages) =>
            MMEventManager.TriggerEvent(new MMDamageTakenEvent
            {
                AffectedHealth = affectedHealth, Instigator = instigator, CurrentHealth = currentHealth, DamageCaused = damageCaused,
                PreviousHealth = previousHealth, TypedDamages = typedDamages,
            });
    }

    public enum MMLifeCycleEventTypes { Death, Revive }

    public partial struct MMLifeCycleEvent
    {
        public Health AffectedHealth;
        public MMLifeCycleEventTypes MMLifeCycleEventType;

        public static void Trigger(Health affectedHealth, MMLifeCycleEventTypes lifeCycleEventType) =>
            MMEventManager.TriggerEvent(new MMLifeCycleEvent { AffectedHealth = affectedHealth, MMLifeCycleEventType = lifeCycleEventType });
    }
}
