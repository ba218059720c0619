/*
 * Configures random stat rewards for each hero type: every stat entry has a success value, a fail
 * value, an operator and a weighted list of success and fail outcomes whose weight share gives the
 * success percentage. GetHeroStatLootResult rolls a number from 0 to 100 against that percentage
 * and returns the chosen value with its operator. Missing hero configs are created with default
 * stats at a 30/70 split when the asset awakes or InitializeDefaultConfigs is called.
 * SetSuccessRate and SetWeights replace an existing entry's weights.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using UnityEngine;
using Dradaria;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class HeroStatLootResult
    {
        public string statId;
        
        public OperatorType operation;
        public float successValue;
        public float failValue;
        public bool isEnabled = true;
        public List<HeroStatLootWeight> weightList = new();
        
        private static readonly string[] StatKeys = Constant.HeroStat.STAT_KEYS;

        public HeroStatLootResult()
        {
            statId = "";
            successValue = 0f;
            failValue = 0f;
            isEnabled = true;
            weightList = new List<HeroStatLootWeight>();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the new result starts enabled with an empty
        /// weight list.
        /// </summary>
        public HeroStatLootResult(string statId, OperatorType operation, float successValue, float failValue = 0f) : this()
        {
            this.statId = statId;
            this.operation = operation;
            this.successValue = successValue;
            this.failValue = failValue;
        }

        /// <summary>
        /// Gives the success share of the total weight as a percentage: with successes weighing 3
        /// and 1 and a failure weighing 4, the result is 4 / 8 * 100 = 50.
        /// </summary>
        public float CalculateSuccessRate()
        {
            // An empty or missing weight list falls back to 30 percent with a warning instead of
            // failing.
            if (weightList == null || weightList.Count == 0)
            {
                D.Warn($"Weight list가 비어있습니다. 스탯: {statId}");
                return 30f;
            }

            float total = weightList.Sum(x => x.weight);
            if (total <= 0)
            {
                D.Warn($"Total weight가 0 이하입니다. 스탯: {statId}");
                return 30f;
            }

            float successSum = weightList.Where(x => x.isSuccess).Sum(x => x.weight);
            // Clamping keeps the rate within 0 to 100 even with negative weights: a success of 120
            // against a fail of -20 gives 120 percent, clamped to 100.
            return Mathf.Clamp(successSum / total * 100f, 0f, 100f);
        }
    }

    [System.Serializable]
    public class HeroStatLootWeight
    {
        public bool isSuccess = true;
        public float weight = 1f;
        public string description = "";

        public HeroStatLootWeight()
        {
            isSuccess = true;
            weight = 1f;
            description = "";
        }

        public HeroStatLootWeight(bool isSuccess, float weight, string description = "") : this()
        {
            this.isSuccess = isSuccess;
            this.weight = weight;
            this.description = description;
        }

        /// <summary>
        /// Copy constructor used by SetWeights, so stored weights are new objects independent of
        /// the caller's list.
        /// </summary>
        public HeroStatLootWeight(HeroStatLootWeight other) : this(other.isSuccess, other.weight, other.description)
        {
        }
    }

    [System.Serializable]
    public class HeroStatLootConfig
    {
        public HeroType heroType;
        public List<HeroStatLootResult> statResults;

        public HeroStatLootConfig()
        {
            heroType = HeroType.Yuri;
            statResults = new List<HeroStatLootResult>();
        }

        public HeroStatLootConfig(HeroType heroType) : this()
        {
            this.heroType = heroType;
        }
    }

    [CreateAssetMenu(fileName = "HeroStatLootDataSO", menuName = "TALNENIX/Data/Hero Stat Loot Data")]
    public class HeroStatLootSO : ScriptableObject
    {
        [SerializeField]
        public List<HeroStatLootConfig> statLootConfigs;
        
        /// <summary>
        /// Default operator and success value for each stat seeded into a new hero config; fail
        /// values stay 0.
        /// </summary>
        private static readonly Dictionary<string, (OperatorType operation, float successValue)> DefaultSuccessValues = new()
        {
            { Constant.HeroStat.HEALTH_DEF_ID, (OperatorType.Add, 5f) },
            { Constant.HeroStat.ATTACK_POWER_DEF_ID, (OperatorType.Add, 1f) },
            { Constant.HeroStat.ARMOUR_DEF_ID, (OperatorType.Add, 1f) },
            { Constant.HeroStat.ABILITY_HASTE_DEF_ID, (OperatorType.Add, 0.5f) },
            { Constant.HeroStat.CRITICAL_MULTIPLIER_DEF_ID, (OperatorType.MultiplyAdd, 0.02f) },
            { Constant.HeroStat.CRITICAL_RATE_DEF_ID, (OperatorType.Add, 0.005f) },
            { Constant.HeroStat.HEALTH_RECOVERY_RATE_BONUS_DEF_ID, (OperatorType.MultiplyAdd, 0.01f) },
            { Constant.HeroStat.MOVEMENT_SPEED_DEF_ID, (OperatorType.Add, 0.5f) },
            { Constant.HeroStat.DROP_RATE_BONUS_DEF_ID, (OperatorType.MultiplyAdd, 0.01f) },
            { Constant.HeroStat.MAGNETIC_DISTANCE_DEF_ID, (OperatorType.Add, 1f) }
        };

        /// <summary>
        /// Unity calls Awake on a ScriptableObject when it is created or loaded, which fills in any
        /// missing hero configs.
        /// </summary>
        private void Awake()
        {
            InitializeDefaultConfigs();
        }

        public (bool isSuccess, float value, OperatorType operation) GetHeroStatLootResult(HeroType heroType, string statId)
        {
            var heroConfig = GetHeroConfig(heroType);
            if (heroConfig == null)
            {
                D.Warn($"Hero config not found for {heroType}");
                return (false, 0, OperatorType.Add);
            }

            // Picks the first enabled entry for the stat id; disabled entries are never rolled,
            // but SetSuccessRate and SetWeights still edit them.
            var statResult = heroConfig.statResults.FirstOrDefault(x => x.statId == statId && x.isEnabled);
            if (statResult == null)
            {
                D.Warn($"Stat result not found for {heroType} - {statId}");
                return (false, 0, OperatorType.Add);
            }

            // Unity's float Random.Range includes both ends and success means random <= rate, so a
            // rate of 100 always succeeds; under the default 30/70 split a roll of 29.9 succeeds
            // and 30.1 fails.
            float random = Random.Range(0f, 100f);
            bool isSuccess = random <= statResult.CalculateSuccessRate();
            float value = isSuccess ? statResult.successValue : statResult.failValue;

            // Recomputes the rate only for the log line; it matches the rate used above because
            // the weights have not changed.
            D.Log($"Stat Loot: {heroType} - {statId} - Success: {isSuccess} ({random:F1} <= {statResult.CalculateSuccessRate():F1}) - Value: {value}");

            return (isSuccess, value, statResult.operation);
        }

        public void InitializeDefaultConfigs()
        {
            if (statLootConfigs == null)
            {
                statLootConfigs = new List<HeroStatLootConfig>();
            }

            // Adds a config only for hero types that lack one, skipping TutorialHero, so configs
            // that already exist are never overwritten.
            foreach (HeroType heroType in System.Enum.GetValues(typeof(HeroType)))
            {
                if (heroType is HeroType.TutorialHero)
                {
                    continue;
                }
                
                var existingConfig = statLootConfigs.FirstOrDefault(x => x.heroType == heroType);
                if (existingConfig == null)
                {
                    var config = new HeroStatLootConfig(heroType);
                    InitializeStatResults(config);
                    statLootConfigs.Add(config);
                }
            }
        }

        private HeroStatLootConfig GetHeroConfig(HeroType heroType)
        {
            return statLootConfigs?.FirstOrDefault(x => x.heroType == heroType);
        }

        private void InitializeStatResults(HeroStatLootConfig config)
        {
            // Replaces whatever statResults the config holds with one entry per default stat, each
            // weighted 30 success to 70 fail so CalculateSuccessRate yields 30.
            config.statResults.Clear();
            
            foreach (var defaultValue in DefaultSuccessValues)
            {
                var statResult = new HeroStatLootResult(defaultValue.Key, defaultValue.Value.operation, defaultValue.Value.successValue);
                statResult.weightList.Clear();
                statResult.weightList.Add(new HeroStatLootWeight(true, 30f, "성공"));
                statResult.weightList.Add(new HeroStatLootWeight(false, 70f, "실패"));
                config.statResults.Add(statResult);
            }
        }

        public void SetSuccessRate(HeroType heroType, string statId, float successRate)
        {
            var heroConfig = GetHeroConfig(heroType);
            // Unknown hero types or stat ids are ignored silently.
            if (heroConfig == null) return;

            var statResult = heroConfig.statResults.FirstOrDefault(x => x.statId == statId);
            if (statResult == null) return;

            statResult.weightList.Clear();
            statResult.weightList.Add(new HeroStatLootWeight(true, successRate, "성공"));
            // The fail weight is 100 minus the rate so the pair totals 100; passing 25 stores 25
            // and 75, giving a rate of 25.
            statResult.weightList.Add(new HeroStatLootWeight(false, 100f - successRate, "실패"));
        }

        public void SetWeights(HeroType heroType, string statId, List<HeroStatLootWeight> weights)
        {
            var heroConfig = GetHeroConfig(heroType);
            if (heroConfig == null) return;

            var statResult = heroConfig.statResults.FirstOrDefault(x => x.statId == statId);
            if (statResult == null) return;

            statResult.weightList.Clear();
            statResult.weightList.AddRange(weights.Select(x => new HeroStatLootWeight(x)));
        }
    }
}
