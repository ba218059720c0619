/*
 * Serializable data describing stat modifiers and turning them into scaled values and coloured,
 * localized description text. Each modifier's value is scaled by a level boost, and flat modifiers
 * on percentage stats are converted to fractions. The description methods format the result and
 * pass it to the localized string for the target stat type.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using Welnoria.Stats;
using MyBox;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class StatMeta
    {
        public List<StatModifierData> Modifiers = new List<StatModifierData>();
    }
    
    [System.Serializable]
    public class StatModifierData
    {
        public BasicModifierType StatType = BasicModifierType.Flat;
        public StatTypes TargetStatType = StatTypes.AttackPower;
        public float Value;
        public bool Stackable = true;
        public int Order;
        
        /// <summary>
        /// These four stat types are treated as percentages, so a flat modifier on them holds, for
        /// example, 25 for 25%.
        /// </summary>
        public bool IsPercentTypeStat => TargetStatType is StatTypes.CriticalMultiplier or StatTypes.CriticalRate or StatTypes.DropRate or StatTypes.HealthRecoveryRateBonus;
        public bool IsFlat => StatType == BasicModifierType.Flat;
        
        /// <summary>
        /// Example: a flat CriticalRate modifier with Value 25 and boost 2 yields 25 * 0.01 * 2 =
        /// 0.5, while a flat AttackPower modifier with Value 25 and boost 2 yields 50.
        /// </summary>
        public float GetValue(float levelBoost = 1)
        {
            if (IsPercentTypeStat && IsFlat)
                return Value * 0.01f * levelBoost;

            return Value * levelBoost;
        }

        public string GetLocalizedStatDesc(float levelBoost = 1)
        {
            var value = GetValue(levelBoost);
            string labelValue = "";
            
            // Percent stats and all non-flat modifiers are shown times 100, so 0.15 shows as 15;
            // every value is rounded to two decimals.
            if (IsPercentTypeStat || !IsFlat)
            {
                labelValue = $"<color=#88D5FF>{System.MathF.Round(value * 100, 2):#,#.##}</color>";
            }
            else
            {
                labelValue = $"<color=#88D5FF>{System.MathF.Round(value, 2):#,#.##}</color>";
            }
            return TALNENIXConfigManager.Instance.StatTypeLocalizedStringConfig.GetStatDesc(TargetStatType).GetLocalizedString(labelValue);
        }
        
        public string GetLocalizedStatDescForCompare(float fromBoost, float toBoost)
        {
            var isPercent = (IsPercentTypeStat || !IsFlat);
            var from = isPercent ? GetValue(fromBoost) * 100f : GetValue(fromBoost);
            var to = isPercent ? GetValue(toBoost) * 100f : GetValue(toBoost);
            var diff = System.MathF.Round(to - from, 2);
            
            string formattedString = "";
            
            // Only a strict increase is shown in green; a zero or negative difference is shown in
            // red.
            if (diff > 0)
            {
                formattedString = $"{System.MathF.Round(from, 2)} + <color={MyColor.ToHex(MMColors.Green)}>{diff}</color>";
            }
            else
            {
                formattedString = $"{System.MathF.Round(from, 2)} + <color={MyColor.ToHex(MMColors.Red)}>{diff}</color>";
            }
            return TALNENIXConfigManager.Instance.StatTypeLocalizedStringConfig.GetStatDesc(TargetStatType).GetLocalizedString($"{formattedString:#,#.##}");
        }
    }
}
