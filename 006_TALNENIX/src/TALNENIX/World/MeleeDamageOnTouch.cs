/*
 * Contact damage for melee hitboxes, using a fixed damage value set on the component. A hit on a
 * living, non-invulnerable target applies knockback when a knockback style is chosen, then the
 * damage, then feedback. Self damage applies on any damageable contact.
 */
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    public class MeleeDamageOnTouch : BaseDamageOnTouch
    {
        /// <summary>
        /// A flat amount per hit, with no critical roll and no damage type.
        /// </summary>
        public float damage = 10f;
        
        public MMF_Player OnCriticalHitFeedback;

        
        
        [Tooltip("Spread damage application over frames")]
        private int _frameSpread = 16;
        private  static int _staggerCounter = 0;
        
        public override void Initialization()
        {
            base.Initialization();
        }
        
        protected void ApplyDamage(Health health)
        {
            ApplyCommonDamage(health, damage, InvincibilityDuration, null);
        }

        protected override void OnCollideWithDamageable(Health health)
        {
            if (!applyCollidingDamage)
            {
                HitDamageableFeedback?.PlayFeedbacks(transform.position);
                HitDamageableEvent?.Invoke(_colliderHealth);
                return;
            }

            _collidingHealth = health;
            _colliderHealth = health;
            
            // Dead or invulnerable targets are skipped, though the self damage below still
            // applies.
            if ((_collidingHealth.CurrentHealth > 0) && (!_collidingHealth.Invulnerable))
            {
                if(DamageCausedKnockbackType != MoreMountains.TopDownEngine.DamageOnTouch.KnockbackStyles.NoKnockback){
                    ApplyKnockback(0f, TypedDamages);
                }
                
                DetermineDamageDirection();
                ApplyDamage(health);
                
                if (ignoreResetPeriod > 0)
                {
                    IgnoreGameObject(_colliderHealth.gameObject);
                }
                
                // Plays on every successful hit, since melee damage has no critical roll to check.
                OnCriticalHitFeedback?.PlayFeedbacks(health.transform.position);
                HitDamageableFeedback?.PlayFeedbacks(transform.position);
                HitDamageableEvent?.Invoke(_colliderHealth);
            }
            
            if ((DamageTakenEveryTime + DamageTakenDamageable > 0) && !_colliderHealth.PreventTakeSelfDamage)
            {
                SelfDamage(DamageTakenEveryTime + DamageTakenDamageable);
            }
        }
    }
}
