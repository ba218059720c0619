/*
 * Boss health component that forwards damage immunity to a linked master health, raises a health
 * bar update after each damage or heal, and runs its own death sequence.
 */
using MoreMountains.TopDownEngine;
using UnityEngine;
using TALNENIX.UI;
using System.Collections.Generic;
using Dradaria.Extensions.Wrappers;

namespace TALNENIX.World
{
    public class BossHealth : MMHealthWrapper
    {
        protected BossActor _bossActor;
        /// <summary>
        /// Reads through _bossActor, so it works only after Initialization has found a BossActor on
        /// this object or one was assigned.
        /// </summary>
        protected virtual BossPhaseHandler bossPhaseHandler => _bossActor.phaseHandler;

        public override void Initialization()
        {
            base.Initialization();
            if (!_bossActor)
            {
                _bossActor = gameObject.GetComponent<BossActor>();
            }
        }

        public void SetImmuneDamage(bool enable)
        {
            // With a master health linked, only the master's flag changes and this component's own
            // flag stays as it was.
            if (MasterHealth != null)
            {
                MasterHealth.ImmuneToDamage = enable;
                return;
            }

            ImmuneToDamage = enable;
        }

        public override void Damage(float damage, GameObject instigator, float flickerDuration, float invincibilityDuration, Vector3 damageDirection, List<TypedDamage> typedDamages = null)
        {
            base.Damage(damage, instigator, flickerDuration, invincibilityDuration, damageDirection, typedDamages);
            // The cast gives null when _character is not a BossActor, but the event is still
            // raised.
            BossHealthBarEvent.Trigger(BossHealthBarEventTypes.Update, _character as BossActor);
        }

        public override void ReceiveHealth(float healAmount, GameObject instigator)
        {
            base.ReceiveHealth(healAmount, instigator);
            BossHealthBarEvent.Trigger(BossHealthBarEventTypes.Update, _character as BossActor);
        }

        public override void Kill()
        {
            SetHealth(0);
            StopAllDamageOverTime();
            DamageDisabled();
            if (!MasterHealth)
            {
                DeathMMFeedbacks?.PlayFeedbacks(this.transform.position);
            }
            if (ChangeLayerOnDeath) { gameObject.layer = LayerOnDeath.LayerIndex; }
            OnDeath?.Invoke();
        }
    }
}
