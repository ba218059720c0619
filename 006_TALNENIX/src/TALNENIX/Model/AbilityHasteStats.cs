/*
 * Converts an accumulated ability haste total into a multiplier of 100 / (100 + total), rounded to
 * four places, while the display path still shows the raw total.
 */
using System;
using Welnoria;
using Welnoria.Stats;
using UnityEngine;

namespace TALNENIX.Model
{
    public class AbilityHasteStats : StatLocalized
    {
        protected override float CalculateFinalValue()
        {
            var value = base.CalculateFinalValue();

            // Example: a total of 25 gives 100 / 125 = 0.8 and a total of 0 gives 1; larger totals
            // move the result toward 0.
            return (float)Math.Round(100f / (100f + value), 4);
        }

        // 实现显示值方法
        public override float GetDisplayValue()
        {
            return base.CalculateFinalValue();
        }
    }
}
