/*
 * Gives per-hero stat loot rolls from a serialized HeroStatLootSO asset through a singleton that
 * persists across scenes. Awake resets the asset to its default configs once. Each public method
 * first checks that the asset is assigned; when it is not, it warns and returns a fallback instead
 * of throwing. ExecuteAllStatLoots finds the hero's config and rolls each enabled stat through
 * ExecuteStatLoot, collecting the results by stat id.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class HeroStatLootManager : MMPersistentSingleton<HeroStatLootManager>
    {
        [SerializeField]
        private HeroStatLootSO statLootSO;

        protected override void Awake()
        {
            base.Awake();
            InitializeStatLoot();
        }

        /// <summary>
        /// The fallback tuple is a failed roll with value 0 and the Add operator, so callers can
        /// treat a missing asset like an ordinary failure.
        /// </summary>
        public (bool isSuccess, float rewardValue, OperatorType operatorType) ExecuteStatLoot(HeroType heroType, string statId)
        {
            if (statLootSO == null)
            {
                D.Warn("StatLootSO가 설정되지 않았습니다.");
                return (false, 0f, OperatorType.Add);
            }

            return statLootSO.GetHeroStatLootResult(heroType, statId);
        }

        public void SetStatSuccessRate(HeroType heroType, string statId, float successRate)
        {
            if (statLootSO == null)
            {
                D.Warn("StatLootSO가 설정되지 않았습니다.");
                return;
            }

            statLootSO.SetSuccessRate(heroType, statId, successRate);
            D.Log($"스탯 성공률 설정: {heroType} - {statId} = {successRate}%");
        }

        public void SetStatWeights(HeroType heroType, string statId, List<HeroStatLootWeight> weights)
        {
            if (statLootSO == null)
            {
                D.Warn("StatLootSO가 설정되지 않았습니다.");
                return;
            }

            statLootSO.SetWeights(heroType, statId, weights);
            D.Log($"스탯 weight 설정: {heroType} - {statId}");
        }

        /// <summary>
        /// Returns 30 in three cases: the asset is missing, the hero has no config, or no enabled
        /// entry has this statId. Otherwise it returns the entry's own calculated rate. A disabled
        /// entry counts as not found.
        /// </summary>
        public float GetStatSuccessRate(HeroType heroType, string statId)
        {
            if (statLootSO == null)
            {
                D.Warn("StatLootSO가 설정되지 않았습니다.");
                return 30f;
            }

            var config = statLootSO.statLootConfigs?.FirstOrDefault(x => x.heroType == heroType);
            if (config == null) return 30f;

            var statResult = config.statResults.FirstOrDefault(x => x.statId == statId && x.isEnabled);
            if (statResult == null) return 30f;

            return statResult.CalculateSuccessRate();
        }

        /// <summary>
        /// Each call rolls every stat again. A missing asset, a null config list or an unknown hero
        /// yields an empty dictionary, never null. Entries with an empty statId are skipped.
        /// </summary>
        public Dictionary<string, (bool isSuccess, float rewardValue, OperatorType operatorType)> ExecuteAllStatLoots(HeroType heroType)
        {
            var results = new Dictionary<string, (bool isSuccess, float rewardValue, OperatorType operatorType)>();
            
            if (statLootSO == null || statLootSO.statLootConfigs == null)
            {
                D.Warn("StatLootSO가 설정되지 않았습니다.");
                return results;
            }

            var heroConfig = statLootSO.statLootConfigs.FirstOrDefault(x => x.heroType == heroType);
            if (heroConfig == null)
            {
                D.Warn($"Hero config not found for {heroType}");
                return results;
            }

            foreach (var statResult in heroConfig.statResults)
            {
                if (statResult.isEnabled && !string.IsNullOrEmpty(statResult.statId))
                {
                    var result = ExecuteStatLoot(heroType, statResult.statId);
                    // The indexer assignment means a statId listed twice keeps its last roll
                    // instead of throwing on a duplicate key.
                    results[statResult.statId] = result;
                }
            }

            return results;
        }

        public Dictionary<string, (bool isSuccess, float rewardValue, OperatorType operatorType)> ExecuteAllStatLootsAndApply(HeroType heroType)
        {
            // Builds a new dictionary with the same keys and tuple values as ExecuteAllStatLoots.
            // Nothing else is done to the results here.
            return ExecuteAllStatLoots(heroType).ToDictionary(kvp => kvp.Key, kvp => (kvp.Value.Item1, kvp.Value.Item2, kvp.Value.Item3));
        }

        /// <summary>
        /// Runs after base.Awake, so the asset is reset to defaults each time this manager wakes up
        /// with the asset assigned.
        /// </summary>
        private void InitializeStatLoot()
        {
            if (statLootSO == null)
            {
                D.Warn("StatLootSO가 설정되지 않았습니다. Inspector에서 설정해주세요.");
                return;
            }

            // 기본 설정 초기화
            statLootSO.InitializeDefaultConfigs();
            D.Log("StatLootManager 초기화 완료");
        }
    }
}
