/*
 * A stats value with a localized description, whose display value is the final calculated value
 * unless a subclass overrides it.
 */
using System;
using TALNENIX.Common;
using TALNENIX.Manager;
using Welnoria.Stats;
using UnityEngine.Localization;
using StatsValue = Welnoria.Stats.StatsValue;

namespace TALNENIX.Model
{
    [Serializable]
    public class StatLocalized : StatsValue
    {
        public LocalizedString statDesc;
        
        public virtual float GetDisplayValue()
        {
            return CalculateFinalValue();
        }
    }
}
