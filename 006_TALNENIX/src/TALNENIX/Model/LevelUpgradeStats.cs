/*
 * Serializable list of custom hero stats granted at one level, with a modifier id scheme and a
 * lookup of stat values by id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class LevelUpgradeStats
    {
        [SerializeField] private int level; // 等级
        [SerializeField] private List<HeroCustomStat> stats; // 该等级的词条

        public int Level => level;
        public List<HeroCustomStat> Stats => stats;

        public LevelUpgradeStats(int level)
        {
            this.level = level;
            this.stats = new List<HeroCustomStat>();
        }

        public void AddStat(HeroCustomStat stat)
        {
            stats.Add(stat);
        }

        public void ClearStats()
        {
            stats.Clear();
        }

        /// <summary>
        /// 获取modifierId
        /// </summary>
        public string GetModifierId(string statId)
        {
            // Example: level 3 and stat id atk give hero_upgrade_stat_lv3_atk, distinct per level
            // and stat.
            return $"hero_upgrade_stat_lv{level}_{statId}";
        }

        /// <summary>
        /// 获取某个属性的值
        /// </summary>
        public float GetStatValue(string statId)
        {
            // The first entry with a matching target id wins; no match returns 0.
            return stats.FirstOrDefault(x => x.targetStatId == statId)?.value ?? 0;
        }
    }
}
