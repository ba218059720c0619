/*
 * Critical multiplier stat that turns the base percent total into a fraction rounded to four
 * places, so 150 yields 1.5.
 */
using System;
using Welnoria;
using Welnoria.Stats;
using UnityEngine;

namespace TALNENIX.Model
{
    public class CriticalMultiplierStats : StatLocalized
    {
        protected override float CalculateFinalValue()
        {
            return (float)Math.Round(base.CalculateFinalValue() * 0.01f, 4);
        }
    }
}
