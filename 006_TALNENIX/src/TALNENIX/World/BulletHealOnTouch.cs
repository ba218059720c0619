/*
 * A bullet variant that restores health instead of removing it, reusing the bullet collision flow.
 * A contact hit heals by the skill's HealAmount when the target can receive healing this frame. A
 * blast hit heals by whatever ComputeDamageOutput returns for the typed damages with a zero base.
 */
using TALNENIX.Model;
using Dradaria.Extensions;
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;

namespace TALNENIX.World
{
    public class BulletHealOnTouch : BulletDamageOnTouch
    {
        protected override void OnCollideWithDamageable(Health health)
        {
            _collidingHealth = health;

            if (health.CanReceiveHealThisFrame())
            {
                _colliderTopDownController = health.gameObject.MMFGetComponentNoAlloc<TopDownController>();
                HitDamageableFeedback?.PlayFeedbacks(transform.position);
                HitDamageableEvent?.Invoke(_colliderHealth);
                
                // ReceiveHealth goes to _colliderHealth, which Colliding already set to the same
                // Health passed in here.
                var healAmount = SourceSkill.HealAmount;
                _colliderHealth.ReceiveHealth(healAmount, gameObject);
            }

            // Take damage
            if ((DamageTakenEveryTime + DamageTakenDamageable > 0) && !_colliderHealth.PreventTakeSelfDamage)
            {
                SelfDamage(DamageTakenEveryTime + DamageTakenDamageable);
            }
        }

        public override void OnCollideWithExplosion(Health health)
        {
            _collidingHealth = health;
            _colliderHealth = health;
            
            // Gated on the damage check, not on the heal check that contact hits use.
            if (!health.CanTakeDamageThisFrame()) return;
            var compute = _colliderHealth.ComputeDamageOutput(0, TypedDamages, false);
            _colliderHealth.ReceiveHealth(compute, gameObject);
        }
    }
}
