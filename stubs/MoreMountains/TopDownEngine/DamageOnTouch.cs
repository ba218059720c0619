// Stand-in for MoreMountains.TopDownEngine.DamageOnTouch: when told of a contact (its 2D trigger
// callbacks, or Colliding), it checks the target layers and ignore list, damages a Health on the
// other object with its typed damages (once or over time), applies knockback through the target's
// controller, plays its feedbacks and raises its hit events. Nothing detects contacts by itself.
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Events;

namespace MoreMountains.TopDownEngine
{
    public partial class DamageOnTouch : TopDownMonoBehaviour
    {
        public enum KnockbackStyles { NoKnockback, AddForce }
        public enum KnockbackDirections { BasedOnOwnerPosition, BasedOnDirection }
        public enum DamageDirections { BasedOnOwnerPosition, BasedOnVelocity }

        public LayerMask TargetLayerMask;
        public GameObject Owner;
        public List<TypedDamage> TypedDamages = new List<TypedDamage>();
        public DamageDirections DamageDirectionMode = DamageDirections.BasedOnVelocity;
        public KnockbackStyles DamageCausedKnockbackType = KnockbackStyles.AddForce;
        public KnockbackDirections DamageCausedKnockbackDirection = KnockbackDirections.BasedOnOwnerPosition;
        public Vector3 DamageCausedKnockbackForce = new Vector3(10f, 10f, 10f);
        public float InvincibilityDuration = 0.5f;
        public bool RepeatDamageOverTime;
        public int AmountOfRepeats = 3;
        public float DurationBetweenRepeats = 1f;
        public float DamageTakenEveryTime;
        public float DamageTakenDamageable;
        public MMFeedbacks HitDamageableFeedback;
        public MMFeedbacks HitNonDamageableFeedback;
        public MMFeedbacks HitAnythingFeedback;
        public UnityEvent<Health> HitDamageableEvent = new UnityEvent<Health>();
        public UnityEvent<GameObject> HitAnythingEvent = new UnityEvent<GameObject>();

        [System.NonSerialized] protected Health _colliderHealth;
        [System.NonSerialized] protected Health _collidingHealth;
        [System.NonSerialized] protected TopDownController _colliderTopDownController;
        [System.NonSerialized] protected Health _health;
        [System.NonSerialized] protected Vector3 _knockbackForce;
        [System.NonSerialized] protected Vector3 _damageDirection;
        [System.NonSerialized] protected bool _twoD;
        [System.NonSerialized] protected BoxCollider2D _boxCollider2D;
        [System.NonSerialized] protected CircleCollider2D _circleCollider2D;
        [System.NonSerialized] protected List<GameObject> _ignoredGameObjects = new List<GameObject>();
        [System.NonSerialized] protected Vector3 _gizmoOffset;
        [System.NonSerialized] Vector3 _lastPosition;

        protected virtual void Awake() => Initialization();

        public virtual void Initialization()
        {
            _ignoredGameObjects ??= new List<GameObject>();
            _health = GetComponent<Health>();
            _lastPosition = transform.position;
            GrabComponents();
            InitializeColliders();
            InitializeFeedbacks();
        }

        /// <summary>
        /// Only 2D box and circle colliders are looked up, so _twoD is true only when one of them
        /// is present. The engine's component also grabs 3D box and sphere colliders.
        /// </summary>
        protected virtual void GrabComponents()
        {
            _boxCollider2D = GetComponent<BoxCollider2D>();
            _circleCollider2D = GetComponent<CircleCollider2D>();
        }

        protected virtual void InitializeColliders()
        {
            _twoD = _boxCollider2D != null || _circleCollider2D != null;
            foreach (Collider2D collider in new Collider2D[] { _boxCollider2D, _circleCollider2D })
                if (collider != null)
                {
                    SetGizmoOffset(collider.offset);
                    collider.isTrigger = true;
                }
        }

        public virtual void SetGizmoOffset(Vector3 offset) => _gizmoOffset = offset;

        public virtual void InitializeFeedbacks()
        {
            HitDamageableFeedback?.Initialization(gameObject);
            HitNonDamageableFeedback?.Initialization(gameObject);
            HitAnythingFeedback?.Initialization(gameObject);
        }

        protected virtual void OnDisable() { }

        public virtual void IgnoreGameObject(GameObject newIgnoredGameObject)
        {
            _ignoredGameObjects ??= new List<GameObject>();
            _ignoredGameObjects.Add(newIgnoredGameObject);
        }

        public virtual void StopIgnoringObject(GameObject ignoredGameObject) => _ignoredGameObjects?.Remove(ignoredGameObject);

        public virtual void ClearIgnoreList() => _ignoredGameObjects?.Clear();

        /// <summary>
        /// Only the 2D trigger callbacks exist in this stub. The engine's DamageOnTouch also reacts
        /// to 3D triggers through OnTriggerEnter and OnTriggerStay with a Collider.
        /// </summary>
        protected virtual void OnTriggerEnter2D(Collider2D collider) => Colliding(collider.gameObject);

        protected virtual void OnTriggerStay2D(Collider2D collider) => Colliding(collider.gameObject);

        protected virtual bool EvaluateAvailability(GameObject collider)
        {
            if (!isActiveAndEnabled || collider == null) return false;
            if (_ignoredGameObjects != null && _ignoredGameObjects.Contains(collider)) return false;
            return MMLayers.LayerInLayerMask(collider.layer, TargetLayerMask);
        }

        protected virtual void Colliding(GameObject collider)
        {
            if (!EvaluateAvailability(collider)) return;
            _colliderTopDownController = null;
            _colliderHealth = collider.MMGetComponentNoAlloc<Health>();
            if (_colliderHealth != null)
            {
                if (_colliderHealth.CurrentHealth > 0f) OnCollideWithDamageable(_colliderHealth);
            }
            else OnCollideWithNonDamageable();
            OnAnyCollision(collider);
            HitAnythingEvent?.Invoke(collider);
            HitAnythingFeedback?.PlayFeedbacks(transform.position);
        }

        protected virtual void OnCollideWithDamageable(Health health)
        {
            _collidingHealth = health;
            if (!health.CanTakeDamageThisFrame()) return;
            _colliderTopDownController = health.gameObject.MMGetComponentNoAlloc<TopDownController>();
            HitDamageableFeedback?.PlayFeedbacks(transform.position);
            HitDamageableEvent?.Invoke(_colliderHealth);
            DetermineDamageDirection();
            // Zero is passed as the untyped damage, so only TypedDamages hurt the target. The
            // engine's component also rolls a base damage between its own minimum and maximum, and
            // this stub has no fields for that.
            ApplyKnockback(0f, TypedDamages);
            if (RepeatDamageOverTime)
                _colliderHealth.DamageOverTime(0f, gameObject, InvincibilityDuration, InvincibilityDuration, _damageDirection, TypedDamages, AmountOfRepeats, DurationBetweenRepeats);
            else
                _colliderHealth.Damage(0f, gameObject, InvincibilityDuration, InvincibilityDuration, _damageDirection, TypedDamages);
            if (DamageTakenEveryTime + DamageTakenDamageable > 0f && !_colliderHealth.PreventTakeSelfDamage)
                SelfDamage(DamageTakenEveryTime + DamageTakenDamageable);
        }

        protected virtual void OnCollideWithNonDamageable()
        {
            HitNonDamageableFeedback?.PlayFeedbacks(transform.position);
            if (DamageTakenEveryTime > 0f) SelfDamage(DamageTakenEveryTime);
        }

        protected virtual void OnAnyCollision(GameObject other) { }

        /// <summary>From the owner (or this object) towards the target, or along this object's motion.</summary>
        protected virtual void DetermineDamageDirection()
        {
            var target = _collidingHealth != null ? _collidingHealth.transform.position : transform.position;
            if (DamageDirectionMode == DamageDirections.BasedOnVelocity && transform.position != _lastPosition)
                _damageDirection = (transform.position - _lastPosition).normalized;
            else
                _damageDirection = (target - (Owner != null ? Owner.transform.position : transform.position)).normalized;
            _lastPosition = transform.position;
        }

        protected virtual bool ShouldApplyKnockback(float damage, List<TypedDamage> typedDamages) =>
            _colliderTopDownController != null && _colliderHealth != null && !_colliderHealth.Invulnerable &&
            DamageCausedKnockbackType != KnockbackStyles.NoKnockback && DamageCausedKnockbackForce != Vector3.zero;

        protected virtual void ApplyKnockback(float damage, List<TypedDamage> typedDamages)
        {
            if (!ShouldApplyKnockback(damage, typedDamages)) return;
            _knockbackForce = DamageCausedKnockbackForce * _colliderHealth.KnockbackForceMultiplier;
            var from = DamageCausedKnockbackDirection == KnockbackDirections.BasedOnOwnerPosition && Owner != null ? Owner.transform.position : transform.position;
            var direction = (_colliderHealth.transform.position - from).normalized;
            _knockbackForce = direction * _knockbackForce.magnitude;
            if (_twoD) _knockbackForce.z = 0f;
            if (DamageCausedKnockbackType == KnockbackStyles.AddForce) _colliderTopDownController.Impact(_knockbackForce.normalized, _knockbackForce.magnitude);
        }

        protected virtual void SelfDamage(float damage)
        {
            if (_health != null) _health.Damage(damage, gameObject, 0f, InvincibilityDuration, -_damageDirection);
        }
    }
}
