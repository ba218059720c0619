/*
 * Contact damage dealt by enemies, using a flat attackPower and a configured damage type. It
 * replaces the base component lookup and collider setup with 2D-only versions that also accept a
 * PolygonCollider2D, and it forces every collider it finds into trigger mode. On contact it gates
 * on CanTakeDamageThisFrame, then plays feedback, applies knockback and damage, and may ignore the
 * target for a while.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class EnemyDamageOnTouch : BaseDamageOnTouch
    {
        public MoreMountains.TopDownEngine.DamageType associatedDamageType;
        public float attackPower;
        
        protected PolygonCollider2D _polygonCollider2D;
        
        public override void Initialization()
        {
            base.Initialization();
        }
        
        /// <summary>
        /// Looks up only the three 2D collider types; this override fetches no 3D colliders.
        /// </summary>
        protected override void GrabComponents()
        {
            _polygonCollider2D = GetComponent<PolygonCollider2D> ();
            _boxCollider2D = GetComponent<BoxCollider2D> ();
            _circleCollider2D = GetComponent<CircleCollider2D> ();
        }        
        
        protected override void InitializeColliders()
        {
            // The component counts as 2D as soon as any one of the three colliders exists.
            _twoD = (_boxCollider2D != null) || (_circleCollider2D != null) || (_polygonCollider2D != null);
                
            if (_boxCollider2D != null)
            {
                SetGizmoOffset(_boxCollider2D.offset);
                _boxCollider2D.isTrigger = true;
            }
            if (_circleCollider2D != null)
            {
                SetGizmoOffset(_circleCollider2D.offset);
                _circleCollider2D.isTrigger = true;
            }
            
            // Polygon colliders get only the trigger flag, with no gizmo offset.
            if (_polygonCollider2D != null)
            {
                _polygonCollider2D.isTrigger = true;
            }
        }
        
        protected override void OnCollideWithDamageable(MoreMountains.TopDownEngine.Health health)
        {
            if (!applyCollidingDamage)
            {
                HitDamageableFeedback?.PlayFeedbacks(transform.position);
                HitDamageableEvent?.Invoke(_colliderHealth);
                return;
            }

            _collidingHealth = health;
            _colliderHealth = health;
            
            // Unlike the bullet and melee versions, this path has no explicit health or
            // invulnerability test; CanTakeDamageThisFrame decides.
            if (_collidingHealth.CanTakeDamageThisFrame())
            {
                HitDamageableFeedback?.PlayFeedbacks(transform.position);
                HitDamageableEvent?.Invoke(_colliderHealth);
                DetermineDamageDirection();
                ApplyKnockback(0f, TypedDamages);
                ApplyEnemyDamage(health);
                if (ignoreResetPeriod > 0)
                {
                    IgnoreGameObject(_colliderHealth.gameObject);
                }
            }
        }
        
        protected virtual void ApplyEnemyDamage(MoreMountains.TopDownEngine.Health health)
        {
            // ApplyCommonDamage below runs in every case. When RepeatDamageOverTime is on, the
            // over-time sequence is started in addition.
            if (RepeatDamageOverTime)
            {
                ApplyCommonDamageOverTime(health, attackPower, InvincibilityDuration, AmountOfRepeats, DurationBetweenRepeats, associatedDamageType, null);
            }
            ApplyCommonDamage(health, attackPower, InvincibilityDuration, associatedDamageType);
        }
    }
}
