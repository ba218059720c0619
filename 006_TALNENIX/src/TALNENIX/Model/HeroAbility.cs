/*
 * Declares an asset holding a list of hero abilities, each pairing an AbilityTriggerType and its
 * condition value with effect parameters such as value, scale, push amount and invincibility
 * duration.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using Welnoria;
using UnityEngine;

namespace TALNENIX.Model
{
    [CreateAssetMenu(fileName = "Hero Abilities", menuName = "TALNENIX/Data/Hero Abilities", order = 1)]
    public class HeroAbilitySet : ScriptableObject
    {
        public List<HeroAbility> Abilities = new();

    }

    [System.Serializable]
    public class HeroAbility
    {
        public string Id;
        public AbilityTriggerType TriggerType;
        public int TriggerConditionValue;
        public float EffectValue;
        public float Value;
        public float Scale;
        public float PushAmount;
        public float InvincibilityDuration;
    }
}
