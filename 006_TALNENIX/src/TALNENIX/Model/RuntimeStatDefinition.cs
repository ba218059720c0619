/*
 * Holds the runtime form of a stat definition together with the two asset definition types it is
 * built from. A RuntimeStatDefinition keeps its value in an R3 reactive property chosen by its
 * integer or float type, so listeners can observe changes, and it is created either from raw
 * arguments or by copying an IStatDefinition asset. SkillStatDefinition and StatDefinition are
 * ScriptableObject assets exposing id, typed value and cap through IStatDefinition.
 */
using System;
using TALNENIX.Common;
using UnityEngine;
using UnityEngine.Serialization;

namespace TALNENIX.Model
{
    [Serializable]
    public class RuntimeStatDefinition
    {
        public string Id { get; private set; }
        public StatValueType Type { get; private set; }
        public bool HasMaxValue { get; private set; }
        public float MaxValue { get; private set; }

        /// <summary>
        /// Reads whichever reactive property matches Type and widens integers to float; the 0
        /// branch is only reachable for other types, which both constructors reject.
        /// </summary>
        public float Value
        {
            get
            {
                if (Type == StatValueType.Integer)
                    return ValueInteger.Value;
                if (Type == StatValueType.Float) return ValueFloat.Value;
                return 0;
            }
        }

        /// <summary>
        /// Only the property matching Type is created; the other stays null.
        /// </summary>
        public R3.ReactiveProperty<int> ValueInteger { get; private set; }
        public R3.ReactiveProperty<float> ValueFloat { get; private set; }

        public RuntimeStatDefinition(string id, StatValueType type, bool hasMaxValue = false, float maxValue = 0)
        {
            Id = id;
            Type = type;
            switch (Type)
            {
                case StatValueType.Integer:
                    ValueInteger = new R3.ReactiveProperty<int>();
                    break;
                case StatValueType.Float:
                    ValueFloat = new R3.ReactiveProperty<float>();
                    break;
                default:
                    // Types other than Integer and Float throw, so every instance has exactly one
                    // live property.
                    throw new ArgumentOutOfRangeException();
            }

            HasMaxValue = hasMaxValue;
            MaxValue = maxValue;
        }

        public RuntimeStatDefinition(IStatDefinition original)
        {
            // Copies id, type and cap from the asset and seeds the property with the asset's
            // current value.
            Id = original.Id;
            Type = original.Value.type;
            HasMaxValue = original.HasMaxValue;
            // MaxValue is stored here only; neither SetValue overload compares against it.
            MaxValue = original.MaxValue;
            switch (Type)
            {
                case StatValueType.Integer:
                    ValueInteger = new R3.ReactiveProperty<int>(original.Value.GetInt());
                    break;
                case StatValueType.Float:
                    ValueFloat = new R3.ReactiveProperty<float>(original.Value.GetFloat());
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void SetValue(StatValueSelector overrideValue)
        {
            // Dispatches on the selector's own type, so the selector must match this definition's
            // Type; other types are ignored.
            switch (overrideValue.type)
            {
                case StatValueType.Integer:
                    ValueInteger.Value = overrideValue.GetInt();
                    break;
                case StatValueType.Float:
                    ValueFloat.Value = overrideValue.GetFloat();
                    break;
            }
        }

        public void SetValue(float value)
        {
            switch (Type)
            {
                case StatValueType.Integer:
                    // Casting truncates toward zero, e.g. 2.9 becomes 2 and -1.5 becomes -1.
                    ValueInteger.Value = (int)value;
                    break;
                case StatValueType.Float:
                    ValueFloat.Value = value;
                    break;
            }
        }
    }

    public class SkillStatDefinition : ScriptableObject, IStatDefinition
    {
        public string id;
        public bool hasMaxValue;
        public float maxValue;
        /// <summary>
        /// Skill stat ids gathered from the shared constants.
        /// </summary>
        public static string[] StatKeys =
        {
            Constant.SkillStat.RANGE_DEF_ID,
            Constant.SkillStat.VALUE_DEF_ID,
            Constant.SkillStat.COOLDOWN_DEF_ID,
            Constant.SkillStat.ATTACK_WEIGHT_DEF_ID,
            Constant.SkillStat.CRITICAL_RATE_DEF_ID,
            Constant.SkillStat.CRITICAL_MULTIPLIER_DEF_ID
        };
        public string Id => id;
        public StatValueSelector value = new StatValueSelector();
        public StatValueSelector Value => value;
        public bool HasMaxValue => hasMaxValue;
        public float MaxValue => maxValue;
        /// <summary>
        /// Default sort order 500 sits midway between MIN_SORT_INDEX and MAX_SORT_INDEX.
        /// </summary>
        public int order = 500;
        private const int MIN_SORT_INDEX = 0;
        private const int MAX_SORT_INDEX = 1000;
        /// <summary>
        /// Only skill definitions carry a localized title and description.
        /// </summary>
        public Welnoria.Localization.UILocalization title;
        public Welnoria.Localization.UILocalization desc;

    }
    public class StatDefinition : ScriptableObject, IStatDefinition
    {
        public string id;
        public bool hasMaxValue;
        public float maxValue;
        /// <summary>
        /// Refers to the same array as the hero stat constants.
        /// </summary>
        private static string[] StatKeys = Constant.HeroStat.STAT_KEYS;
        public string Id => id;
        public StatValueSelector value = new StatValueSelector();
        public StatValueSelector Value => value;

        public bool HasMaxValue => hasMaxValue;

        public float MaxValue => maxValue;
        public int order = 500;
        private const int MIN_SORT_INDEX = 0;
        private const int MAX_SORT_INDEX = 1000;
    }
}
