/*
 * Builds a damage meter each time it is enabled and tears it down when disabled. Entries from
 * DamageLogManager.CurrentValues are merged per skill type, sorted by total damage and turned into
 * bar instances under content. Each bar is stored by skill type and id, and OnDisable walks that
 * dictionary to destroy them.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Manager;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
    public class DamageMeterUI : MonoBehaviour
    {
        public GameObject barPrefab;
        public GameObject content;
        private Dictionary<string, IDamageBarUI> _barDictionary;
        
        private void OnEnable()
        {
            Initialize();
            CreateBarsFromCurrentValues();
        }
        
        private void OnDisable()
        {
            ResetLogging();
        }

        private void Initialize()
        {
            _barDictionary = new Dictionary<string, IDamageBarUI>();
        }
        
        private void CreateBarsFromCurrentValues()
        {
            var aggregatedData = MMSingleton<DamageLogManager>.Instance.CurrentValues
                .Where(wrapper => wrapper != null && wrapper.Values != null)
                .GroupBy(wrapper => wrapper.SkillType.ToString())
                .Select(group =>
                {
                    // The highest-level entry of each skill type stands for the whole group when
                    // the bar is set up.
                    var highestLevelWrapper = group.OrderByDescending(w => w.SkillLevel).First();
                    var totalDamage = group.Sum(w => w.Values.TotalDamage);
                    var totalDPS_Weighted_Sum = group.Sum(w => w.Values.DamagePerSecond * w.Values.TotalDamage);
                    // DPS is averaged with damage as the weight: entries of 100 damage at 10 DPS
                    // and 300 damage at 30 DPS give (1000 + 9000) / 400 = 25. A zero total gives
                    // 0.
                    var weightedAverageDPS = totalDamage > 0 ? totalDPS_Weighted_Sum / totalDamage : 0;

                    return (wrapper: highestLevelWrapper, totalDamage: totalDamage, totalDPS: weightedAverageDPS);
                })
                .OrderByDescending(data => data.totalDamage)
                .ToList();

            var totalDamageOfSortedGroups = aggregatedData.Sum(data => data.totalDamage);
            
            foreach (var data in aggregatedData)
            {
                var wrapper = data.wrapper;

                var go = Instantiate(barPrefab, content.transform);
                var barUI = go.GetComponent<IDamageBarUI>();
                var skillTitle = TALNENIXLocalizationManager.Instance.GetLocalizedText(wrapper.SkillNameKey);
                go.name = $"DamageBar - {skillTitle}";
                
                // Grouping by skill type name yields one bar per type, so these keys do not
                // repeat.
                _barDictionary.Add($"{wrapper.SkillType}_{wrapper.Id}", barUI);
                
                barUI.SetUp(wrapper);
                
                // Share of all damage shown: a group with 300 out of 400 gets 0.75.
                var barPercentage = totalDamageOfSortedGroups > 0 ? (float)data.totalDamage / (float)totalDamageOfSortedGroups : 0f;
                
                var aggregatedValues = new DamageLogComputedValues()
                {
                    TotalDamage = data.totalDamage,
                    DamagePerSecond = data.totalDPS,
                    Count = wrapper.Values.Count,
                };

                var oldValues = wrapper.Values;
                // The wrapper briefly carries the merged values so UpdateBar sees the group
                // totals, then gets its own values back so the log entry is left as it was. The
                // second argument is the bar's rank, 0 for the largest.
                wrapper.Values = aggregatedValues;
                barUI.UpdateBar(wrapper, _barDictionary.Count - 1, barPercentage);
                wrapper.Values = oldValues;
            }
        }

        private void ResetLogging()
        {
            foreach (var bar in _barDictionary.Values)
            {
                Destroy(bar.GameObject);
            }
            _barDictionary.Clear();
        }
    }
}
