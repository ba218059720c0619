/*
 * Heals a player picker by healthToGive through TopDownEngine's Health, passing this drop's
 * GameObject as the instigator.
 */
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class PickableHealPack : PickableDrop
    {
        public float healthToGive = 50f;

        public override bool Pick(Character picker)
        {
            if (picker == null) return false;
            if (picker.CharacterType != Character.CharacterTypes.Player) return false;
            Health characterHealth = picker.CharacterHealth;
            if (characterHealth)
            {
                characterHealth.ReceiveHealth(healthToGive, gameObject);
                return true;
            }

            // A player with no Health component is refused.
            return false;
        }
    }
}
