using System.Collections.Generic;
using Dradaria.Extensions.Wrappers;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    /// <summary>
    /// Proxy health. Damage, the per-frame damage check and Kill all go to MasterHealth, so every
    /// hit zone drains the boss's single pool.
    /// </summary>
    public class BossHitColliderHealth : MMHealthWrapper
    {
        /// <summary>
        /// Damages this object, removing the specified amount of health.
        /// If you want to pass typed damages to modify that amount based on a 
        /// <see cref="Resistance"/> component, you'll need to specify them in the typedDamages parameter.
        /// </summary>
        /// <param name="damage">How much damage to apply to the object.</param>
        /// <param name="instigator">The object responsible for the damage (for score purposes mostly).</param>
        /// <param name="flickerDuration">The time (in seconds) during which the object will flicker.</param>
        /// <param name="invincibilityDuration">The duration of the temporary invincibility following the hit.</param>
        /// <param name="damageDirection">The direction of the damage.</param>
        /// <param name="typedDamages">A list of typed damages that, when mixed with the associated 
        /// <see cref="Resistance"/>, will alter the final damage value. </param>
        public override void Damage(float damage, GameObject instigator, float flickerDuration, float invincibilityDuration,
            Vector3 damageDirection, List<TypedDamage> typedDamages = null)
        {
            // Without a master, damage is dropped. Nothing is subtracted from this component's own
            // health.
            if (MasterHealth)
            {
                MasterHealth.Damage(damage, instigator, flickerDuration, invincibilityDuration, damageDirection, typedDamages);
            }
        }

        public override bool CanTakeDamageThisFrame()
        {
            // With no master, the zone reports that it cannot take damage this frame.
            var res = false;
            if (MasterHealth)
            {
                res = MasterHealth.CanTakeDamageThisFrame();
            }
            return res;
        }

        public override void Kill()
        {
            if (MasterHealth)
            {
                MasterHealth.Kill();
            }
        }
    }
}
