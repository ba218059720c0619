/*
 * Critical rate stat that divides the base percent total by 100 and rounds to four places, so 25
 * yields 0.25.
 */
using Welnoria;
using Welnoria.Stats;
using UnityEngine;
using System;

namespace TALNENIX.Model
{
    public class CriticalRateStats : StatLocalized
    {
        
        protected override float CalculateFinalValue()
        {
            return (float)Math.Round(base.CalculateFinalValue() * 0.01f, 4);
        }
    }
}
