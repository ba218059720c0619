/*
 * Holds one hero's saved progression: total experience, level, and a per-level list of bonus stats
 * rolled on level-up. LoadDTO restores this state from a save record. AddXP raises experience and
 * lets CheckLevelUp advance the level and publish events. ExecuteLevelUpStatLoot and
 * ResetLevelupStat roll stats from the stat loot manager singleton into LevelUpgradeStats entries,
 * and ApplyUpgradeStatsToHero pushes every recorded bonus into a hero actor's runtime stats as
 * modifiers. An asset that is not a runtime instance forwards level, XP reads and XP gains to its
 * runtime clone.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.World;
using Welnoria;
using Dradaria;
using MoreMountains.Tools;
using R3;
using UnityEngine;

namespace TALNENIX.Model
{
    public class HeroStatsData : DataObject
    {
        [SerializeField] private HeroType heroType;
        /// <summary>
        /// One entry per level that has rolled stats; lookups match on each entry's Level field,
        /// not on list index.
        /// </summary>
        [SerializeField] private List<LevelUpgradeStats> levelUpgradeStats;
        /// <summary>
        /// Total accumulated experience, not experience within the current level; LoadDTO and
        /// ExpProgress compare it with the curve value of the current level.
        /// </summary>
        [SerializeField] private int currentXP;
        [SerializeField] private int currentLevel;
        [SerializeField] private EXPConfigSO configSO;
        
        public HeroType HeroType => heroType;
        public List<LevelUpgradeStats> LevelUpgradeStats => levelUpgradeStats;
        public int CurrentXP => currentXP;
        private int NextLevelXP => (int)Config.CalculateExpCurve(currentLevel + 1);
        public int CurrentLevel => currentLevel;
        private int MaxLevel => Config.MaxLevel;
        
        /// <summary>
        /// Fraction of the way from the current level's curve threshold to the next one, pinned to
        /// 1 at the configured maximum level. Example with a curve giving 100 for level 3 and 250
        /// for level 4: at level 3 with 175 XP, the result is (175 - 100) / (250 - 100) = 0.5.
        /// </summary>
        public float ExpProgress
        {
            get
            {
                var maxLevel = Config.MaxLevel;
                if (currentLevel == maxLevel)
                {
                    return 1f;
                }
                
                var currentLevelXP = (int)Config.CalculateExpCurve(currentLevel);
                var nextLevelXP = (int)Config.CalculateExpCurve(currentLevel + 1);
                var xpForCurrentLevel = currentXP - currentLevelXP;
                var xpNeededForLevelUp = nextLevelXP - currentLevelXP;
                
                return (float)xpForCurrentLevel / xpNeededForLevelUp;
            }
        }

        /// <summary>
        /// A runtime instance re-reads the configuration from its initial data object on every
        /// access and stores it in configSO, so clones follow the authored asset; other instances
        /// return the serialized field.
        /// </summary>
        public EXPConfigSO Config
        {
            get
            {
                if (isRuntimeInstance)
                {
                    var setting = (HeroStatsData)GetInitialDataObject();
                    configSO = setting.Config;
                    return configSO;
                }
                
                return configSO;
            }
        }

        /// <summary>
        /// Emits the hero type when CheckLevelUp raises the level with events enabled.
        /// </summary>
        public Subject<HeroType> OnLevelUp { get; private set; } = new();
        
        public override void Selected()
        {
            title = $"{heroType} Stats";
        }

        /// <summary>
        /// Restores identity, experience, level and upgrade stats from a save record, relying on
        /// Config to raise the stored experience to the curve threshold of the stored level.
        /// Example: a record at level 3 with 80 XP, where the curve gives 100 for level 3, loads as
        /// 100 XP. A null stat list in the record becomes an empty list.
        /// </summary>
        public void LoadDTO(HeroStatsDTO dto)
        {
            initialGuid = dto.InitialGuid;
            heroType = dto.HeroType;
            currentXP = dto.Exp;
            currentLevel = dto.Level;
            
            var minExp = (int)Config.CalculateExpCurve(currentLevel);
            if (currentXP < minExp)
            {
                currentXP = minExp;
            }
            
            levelUpgradeStats = dto.LevelUpgradeStats?.ToList() ?? new List<LevelUpgradeStats>();
        }
        
        /// <summary>
        /// Rolls bonus stats for each level from 1 to newLevel that has no entry yet. Levels that
        /// already have an entry are left as they are, so repeating a call with the same level adds
        /// nothing. While the loot manager has no instance, the method only logs a warning.
        /// </summary>
        public void ExecuteLevelUpStatLoot(int newLevel)
        {
            if (!MMPersistentSingleton<HeroStatLootManager>.HasInstance)
            {
                D.Warn("HeroStatLootManager가 초기화되지 않았습니다.");
                return;
            }
            
            for (var level = 1; level <= newLevel; level++)
            {
                var levelStats = GetLevelStats(level);

                if (levelStats == null)
                {
                    // One roll of all stat loots for this hero. Only results that succeeded with a
                    // positive value are stored, so a level can end up with an empty entry, which
                    // ResetLevelupStat later rerolls.
                    var appliedStatInfos = MMPersistentSingleton<HeroStatLootManager>.Instance.ExecuteAllStatLootsAndApply(heroType);
                    levelStats = new LevelUpgradeStats(level);
                    levelUpgradeStats.Add(levelStats);

                    foreach (var (statId, (success, value, operatorType)) in appliedStatInfos)
                    {
                        if (success && value > 0)
                        {
                            var customStat = new HeroCustomStat
                            {
                                targetStatId = statId,
                                value = value,
                                operation = operatorType
                            };
                            levelStats.AddStat(customStat);
                            D.Log($"레벨업 스탯 루트 성공: {statId} +{value} (레벨 {newLevel + 1})");
                        }
                    }
                    // OrderBy with ToList assigns a new list to the field, so a list read earlier
                    // through LevelUpgradeStats does not see entries added afterwards.
                    levelUpgradeStats = levelUpgradeStats.OrderBy(x => x.Level).ToList();
                }
            }
        }

        /// <summary>
        /// Rerolls an existing level entry, but only when it holds no stats. A rolled stat is left
        /// out when its current value in runtimeStats has already reached its definition's maximum;
        /// with runtimeStats null, no such check is made. The entry for level must already exist,
        /// because its Stats are read directly.
        /// </summary>
        public void ResetLevelupStat(int level, RuntimeStatsContainer runtimeStats)
        {
            if (!MMPersistentSingleton<HeroStatLootManager>.HasInstance)
            {
                D.Warn("HeroStatLootManager가 초기화되지 않았습니다.");
                return;
            }

            var levelStats = GetLevelStats(level);
            if (levelStats.Stats.Count <= 0)
            {
                var appliedStatInfos = MMPersistentSingleton<HeroStatLootManager>.Instance.ExecuteAllStatLootsAndApply(heroType);
                levelUpgradeStats[level -1] = levelStats;

                foreach (var (statId, (success, value, operatorType)) in appliedStatInfos)
                {
                    if (success && value > 0)
                    {
                        // Check if stat is already maxed - skip adding to levelup stats
                        if (runtimeStats != null && runtimeStats.Records.TryGetValue(statId, out var statRecord))
                        {
                            if (statRecord.Definition.HasMaxValue && statRecord.GetValue() >= statRecord.Definition.MaxValue)
                            {
                                D.Log($"Skipping maxed-out stat: {statId}");
                                continue;
                            }
                        }

                        var customStat = new HeroCustomStat
                        {
                            targetStatId = statId,
                            value = value,
                            operation = operatorType
                        };
                        levelStats.AddStat(customStat);
                        D.Log($"레벨업 스탯 초기화 성공: {statId} +{value} (레벨 {level + 1})");
                    }
                }
                levelUpgradeStats = levelUpgradeStats.OrderBy(x => x.Level).ToList();
            }
        }
        
        /// <summary>
        /// On a non-runtime asset that has a runtime clone, the level is read from the clone, so
        /// holders of the authored asset see live progress; GetCurrentXP does the same for
        /// experience.
        /// </summary>
        public int GetCurrentLevel()
        {
            if (!isRuntimeInstance && runtimeClone != null)
            {
                return (runtimeClone as HeroStatsData).GetCurrentLevel();
            }
            
            return currentLevel;
        }
        
        public int GetCurrentXP()
        {
            if (!isRuntimeInstance && runtimeClone != null)
            {
                return (runtimeClone as HeroStatsData).GetCurrentXP();
            }
        
            return currentXP;
        }

        
        /// <summary>
        /// On a non-runtime asset with a clone, the gain goes to the clone only. Otherwise the
        /// AddExp event fires on every call whatever sendEvent is, and sendEvent only governs the
        /// level-up notifications.
        /// </summary>
        public void AddXP(int points, bool sendEvent = true)
        {
            var maxLevel = Config.MaxLevel;
            
            if (!isRuntimeInstance && runtimeClone != null)
            {
                (runtimeClone as HeroStatsData).AddXP(points, sendEvent);
                return;
            }
            
            currentXP += points;
            HeroStatsEvent.Trigger(HeroStatsEventType.AddExp, new HeroStatsEventData(this));
            CheckLevelUp(sendEvent);
        }

        /// <summary>
        /// Raises the level by at most one per call, whatever the surplus experience, as decided by
        /// Config.CanLevelUp. When a level is gained and sendEvent is true, the LevelUp event
        /// carries a count of 1 and OnLevelUp emits the hero type; with sendEvent false the level
        /// still rises silently.
        /// </summary>
        public void CheckLevelUp(bool sendEvent = true)
        {
            var levelUpCount = 0;
            
            if (Config.CanLevelUp(currentXP, currentLevel))
            {
                currentLevel++;
                levelUpCount++;
            }
            
            if (sendEvent && levelUpCount > 0)
            {
                HeroStatsEvent.Trigger(HeroStatsEventType.LevelUp, new HeroStatsEventData(this, levelUpCount));
                OnLevelUp.OnNext(heroType);
            }
        }
        
        /// <summary>
        /// Writes the field directly, with no clamping, level check, event or forwarding to a
        /// runtime clone.
        /// </summary>
        public void SetCurrentLevel(int level)
        {
            currentLevel = level;
        } 
        
        public void SetCurrentXP(int xp)
        {
            currentXP = xp;
        }

        
        /// <summary>
        /// Apply upgrade stats to heroActor's runtime stats.
        /// </summary>
        public void ApplyUpgradeStatsToHero(HeroActor heroActor)
        {
            if (heroActor == null || heroActor.runtimeStats == null)
            {
                D.Warn("히어로 또는 런타임 스탯이 null입니다.");
                return;
            }

            // Walks every level entry in list order and every stat in it, taking the modifier id
            // for each stat from its level entry.
            foreach (var levelStats in levelUpgradeStats)
            {
            
                foreach (var customStat in levelStats.Stats)
                {
                    string uniqueModifierId = levelStats.GetModifierId(customStat.targetStatId);

                    // Use SetModifier which replaces existing modifier with same ID (no stacking issue)
                    heroActor.runtimeStats.SetModifier(customStat.targetStatId, uniqueModifierId, customStat.operation, customStat.value);
                }
                
            }
        }
        
        /// <summary>
        /// 특정 레벨의 강화 스탯 목록을 반환합니다.
        /// </summary>
        /// <param name="level">강화 레벨</param>
        /// <returns>해당 레벨의 스탯 목록</returns>
        public List<HeroCustomStat> GetStatsForLevel(int level)
        {
            // Returns a new empty list when the list field is null or no entry has that Level.
            return levelUpgradeStats?.FirstOrDefault(x => x.Level == level)?.Stats ?? new List<HeroCustomStat>();
        }

        /// <summary>
        /// 지정된 레벨까지의 모든 강화 스탯을 반환합니다.
        /// </summary>
        /// <param name="level">최대 강화 레벨</param>
        /// <returns>지정된 레벨까지의 모든 스탯</returns>
        public List<HeroCustomStat> GetAllStatsUpToLevel(int level)
        {
            var allStats = new List<HeroCustomStat>();
            
            if (levelUpgradeStats != null)
            {
                // Filters on the Level field, so the result follows list order; a null list gives
                // an empty result.
                foreach (var levelStats in levelUpgradeStats.Where(x => x.Level <= level))
                {
                    allStats.AddRange(levelStats.Stats);
                }
            }

            return allStats;
        }
        
        public int GetStatCountForLevel(int level)
        {
            // Level 0 short-circuits to 0; any other level counts through GetStatsForLevel, so a
            // missing entry also gives 0.
            return level == 0 ? 0 : GetStatsForLevel(level).Count;
        }

        public int GetTotalStatCount()
        {
            return levelUpgradeStats?.Sum(x => x.Stats.Count) ?? 0;
        }
        
        /// <summary>
        /// Gets or creates a LevelUpgradeStats entry for the specified level.
        /// </summary>
        public LevelUpgradeStats GetOrCreateLevelStats(int level)
        {
            // Level 0 never gets an entry and returns null; newly created entries are re-sorted by
            // Level.
            if (level == 0) return null;

            // 리스트 초기화 확인
            if (levelUpgradeStats == null)
                levelUpgradeStats = new List<LevelUpgradeStats>();

            // 직접 레벨로 찾기 (LevelUpgradeStats.Level 필드와 비교)
            var levelStats = levelUpgradeStats.FirstOrDefault(x => x.Level == level);

            // 없으면 새로 생성
            if (levelStats == null)
            {
                levelStats = new LevelUpgradeStats(level);
                levelUpgradeStats.Add(levelStats);

                // 레벨 순으로 정렬
                levelUpgradeStats = levelUpgradeStats.OrderBy(x => x.Level).ToList();
            }

            return levelStats;
        }

        public LevelUpgradeStats GetLevelStats(int level)
        {
            // Uses the same level-0 rule and lazy list creation as GetOrCreateLevelStats but never
            // adds an entry; null means the level has not been rolled.
            if (level == 0)
                return null;

            // 리스트 초기화 확인
            if (levelUpgradeStats == null)
                levelUpgradeStats = new List<LevelUpgradeStats>();

            // Look up by Level field directly
            return levelUpgradeStats.FirstOrDefault(x => x.Level == level);
        }
    }
}
