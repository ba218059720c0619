/*
 * Drop rate bonus stat whose final value is the base total divided by 100 and rounded to four
 * places, e.g. 30 becomes 0.3.
 */
using System;
using Welnoria;
using Welnoria.Stats;
using UnityEngine;

namespace TALNENIX.Model
{
    public class DropRateBonusStats : StatLocalized
    {
        protected override float CalculateFinalValue()
        {
            return (float)Math.Round(base.CalculateFinalValue() * 0.01f, 4);
        }

        // 实现显示值方法
        public override float GetDisplayValue()
        {
            // Display shows the same scaled fraction, not the raw total.
            return CalculateFinalValue();
        }
    }
}
