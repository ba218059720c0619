/*
 * Turns a bullet's collision into damage, knockback and feedback, using the gameplay data carried
 * by the Bullet component. Colliding filters each target through EvaluateAvailability. Then
 * OnCollideWithDamageable, or OnCollideWithExplosion for blast hits, fetches the runtime gameplay
 * data, copies its status settings into the shared typedDamage, and applies knockback followed by
 * damage, either once or over time. The critical flag checked afterwards comes from the per-frame
 * roll made when damage was read. Shared fields such as _collidingHealth, _colliderHealth and
 * _bulletPlay carry the current target between steps, so each path sets them before calling the
 * helpers.
 */
using System.Collections.Generic;
using static TALNENIX.Common.Constant;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    public class BulletDamageOnTouch : BaseDamageOnTouch
    {
        public MMF_Player OnCriticalHitFeedback;

        
        protected Bullet _bullet;
        protected BulletPlayData _bulletPlay;
        private  static int _staggerCounter = 0;
        
        [Tooltip("데미지를 여러 프레임에 나누어 적용할 때 사용합니다.")]
        private int _frameSpread = 16;
        /// <summary>
        /// Left empty so the base Awake does not run. _bullet is set only by Initialization, and
        /// until Initialization is called EvaluateAvailability rejects every collision.
        /// </summary>
        protected override void Awake()
        {
        }

        public override void Initialization()
        {
            base.Initialization();
            _bullet = GetComponent<Bullet>();
        }
        
        protected override void ApplyKnockback(float damage, List<TypedDamage> typedDamages)
        {
            // Reads _collidingHealth, so callers must assign it before calling this method.
            _colliderTopDownController = _collidingHealth.gameObject.MMFGetComponentNoAlloc<TopDownController>();
            
            if (ShouldApplyKnockback(damage, typedDamages))
            {
                // The magnitude is the configured force scaled by the target's multiplier, and the
                // direction points from the bullet to the target. For example, a force of length
                // 10 with a multiplier of 1.5 pushes the target 15 units away from the bullet.
                _knockbackForce = DamageCausedKnockbackForce * _colliderHealth.KnockbackForceMultiplier;
                Vector2 knockbackDirection = (_collidingHealth.transform.position - transform.position).normalized;
                
                _knockbackForce = knockbackDirection * _knockbackForce.magnitude;
                     
                if (_twoD)
                {
                    _knockbackForce = new Vector3(_knockbackForce.x, _knockbackForce.y, 0f);
                }

                // Only the AddForce style is acted on. Other styles compute the force but apply
                // nothing.
                if (DamageCausedKnockbackType == KnockbackStyles.AddForce)
                {
                    _colliderTopDownController.Impact(_knockbackForce.normalized, _knockbackForce.magnitude);
                }
            }
        }
        
        /// <summary>
        /// Copies the status and movement settings of the bullet's Damage onto the TypedDamage used
        /// for the hit, so forced conditions and slowdowns follow the bullet's data. Does nothing
        /// if either side is null.
        /// </summary>
        protected void ApplyDamageProperties(TypedDamage target, Damage source)
        {
            if (source == null || target == null)
            {
                return;
            }
            
            target.AssociatedDamageType = source.AssociatedDamageType;
            target.ForceCharacterCondition = source.ForceCharacterCondition;
            target.ForcedCondition = source.ForcedCondition;
            target.DisableGravity = source.DisableGravity;
            target.ResetControllerForces = source.ResetControllerForces;
            target.ForcedConditionDuration = source.ForcedConditionDuration;
            target.ApplyMovementMultiplier = source.ApplyMovementMultiplier;
            target.MovementMultiplier = source.MovementMultiplier;
            target.MovementMultiplierDuration = source.MovementMultiplierDuration;
        }
        
        protected void ApplyBulletDamage(Health health)
        {
            if (_bulletPlay == null || _bulletPlay.damage == null || typedDamage == null)
            {
                return;
            }
            
            ApplyDamageProperties(typedDamage, _bulletPlay.damage);
            
            float currentInvincibility = _bulletPlay.invincibilityDuration;
            
            // Reading DamageCaused rolls the critical hit for this frame. The result is floored at
            // Battle.MIN_DAMAGE, so a hit never deals less than that.
            float damageAmount = Mathf.Max(Battle.MIN_DAMAGE, _bullet.BaseDamage.DamageCaused);
            
            if (_bulletPlay.damageOverTime)
            {
                // The damage-over-time source defaults to the bullet itself. It becomes the weapon
                // owner's GameObject when the bullet knows both its weapon and that weapon's
                // owner.
                var damgeTransform = gameObject;

                if (_bullet != null && _bullet.FromWeapon != null && _bullet.FromWeapon.Owner != null)
                {
                    damgeTransform = _bullet.FromWeapon.Owner.gameObject;
                }
                ApplyCommonDamageOverTime(health, damageAmount, currentInvincibility, _bulletPlay.amountOfRepeats, Battle.DOT_DURATION_BETWEEN_REPEATS, _bulletPlay.damage?.AssociatedDamageType, damgeTransform);
            }
            else
            {
                ApplyCommonDamage(health, damageAmount, currentInvincibility, _bulletPlay.damage?.AssociatedDamageType);
            }
        }

        protected override void Colliding(GameObject collider)
        {
            // A rejected collision produces no hit events and no feedback.
            if (!EvaluateAvailability(collider)) return;
            _colliderTopDownController = null;
            _colliderHealth = collider.gameObject.MMGetComponentNoAlloc<Health>();

            // Dead targets and objects without Health skip the damage path but still trigger the
            // generic hit hooks below.
            if (_colliderHealth != null && _colliderHealth.CurrentHealth > 0f)
            {
                OnCollideWithDamageable(_colliderHealth);
            }
            
            OnAnyCollision(collider);
            HitAnythingEvent?.Invoke(collider);
            HitAnythingFeedback?.PlayFeedbacks(transform.position);
        }

        protected override bool EvaluateAvailability(GameObject collider)
        {
            if (!base.EvaluateAvailability(collider))
            {
                return false;
            }
            
            // Also returns false before Initialization has cached the Bullet, and when the bullet
            // has no runtime data to read gameplay from.
            if (_bullet == null)
            {
                return false;
            }
            
            if (_bullet.RuntimeBulletData == null)
            {
                return false;
            }
            return true;
        }

        protected override void OnCollideWithNonDamageable()
        {
            HitNonDamageableFeedback?.PlayFeedbacks(transform.position);
        }

        protected override void OnCollideWithDamageable(Health health)
        {
            // Plays feedback and raises the event only. _colliderHealth here is the value
            // Colliding looked up.
            if (!applyCollidingDamage)
            {
                HitDamageableFeedback?.PlayFeedbacks(transform.position);
                HitDamageableEvent?.Invoke(_colliderHealth);
                return;
            }

            _collidingHealth = health;
            _colliderHealth = health;
            
            // Invulnerable or dead targets get no damage, knockback or feedback, but the self
            // damage below can still apply.
            if ((_collidingHealth.CurrentHealth > 0) && (!_collidingHealth.Invulnerable))
            {
                _bulletPlay = _bullet.RuntimeBulletData.gameplay;
                // The runtime gameplay data is fetched on every hit rather than cached, so changes
                // to it take effect on the next collision.
                _bullet.ApplyBulletGamePlay(_bulletPlay);
                
                if (_bulletPlay != null && _bulletPlay.damage != null && typedDamage != null)
                {
                    ApplyDamageProperties(typedDamage, _bulletPlay.damage);
                }
                
                // Knockback is passed 0 as damage; ShouldApplyKnockback decides whether it
                // applies.
                if(_bulletPlay.knockbackStyle != KnockbackStyles.NoKnockback){
                    ApplyKnockback(0f, TypedDamages);
                }
                
                DetermineDamageDirection();
                ApplyBulletDamage(health);

                if (ignoreResetPeriod > 0)
                {
                    IgnoreGameObject(_colliderHealth.gameObject);
                }
                
                // Must come after ApplyBulletDamage, because the flag reflects the roll made when
                // damage was read this frame.
                if(_bullet.BaseDamage.isCriticalSuccess())
                {
                    OnCriticalHitFeedback?.PlayFeedbacks(health.transform.position);
                }
                
                HitDamageableFeedback?.PlayFeedbacks(transform.position);
                HitDamageableEvent?.Invoke(_colliderHealth);
            }
            
            // Self damage is charged on every damageable contact, whether or not the target was
            // hurt.
            if ((DamageTakenEveryTime + DamageTakenDamageable > 0) && !_colliderHealth.PreventTakeSelfDamage)
            {
                SelfDamage(DamageTakenEveryTime + DamageTakenDamageable);
            }
        }
        
        /// <summary>
        /// Entry point for blast hits. Unlike contact hits, it gates on CanTakeDamageThisFrame and
        /// plays only the critical feedback.
        /// </summary>
        public virtual void OnCollideWithExplosion(Health health)
        {
            _collidingHealth = health;
            _colliderHealth = health;
            
            if (!_collidingHealth.CanTakeDamageThisFrame()) return;
            _bulletPlay = _bullet.RuntimeBulletData.gameplay;
            _bullet.ApplyBulletGamePlay(_bulletPlay);
                
            if (_bulletPlay != null && _bulletPlay.damage != null && typedDamage != null)
            {
                ApplyDamageProperties(typedDamage, _bulletPlay.damage);
            }
                
            if(_bulletPlay.knockbackStyle != KnockbackStyles.NoKnockback){
                // Reading DamageCaused here makes this frame's critical roll before
                // ApplyBulletDamage, which then receives the same cached value.
                ApplyKnockback(_bullet.BaseDamage.DamageCaused, TypedDamages);
            }

            ApplyBulletDamage(health);
            if (ignoreResetPeriod > 0)
            {
                IgnoreGameObject(_colliderHealth.gameObject);
            }
                
            if(_bullet.BaseDamage.isCriticalSuccess())
            {
                OnCriticalHitFeedback?.PlayFeedbacks(health.transform.position);
            }
        }
    }
}
