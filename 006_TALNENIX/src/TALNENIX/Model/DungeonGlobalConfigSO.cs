/*
 * Holds dungeon-wide tuning in an asset: difficulty-rate bounds, experience conversion curves,
 * pickup magnet settings and per-platform performance limits. Difficulty values pass through
 * GetDifficultyRate, which clamps them between the x and y of minMaxDifficultyRate.
 * GetCurrentDifficultyRate feeds that clamp the live rate from DungeonManager when one exists. The
 * performance properties each call GetPlatformValue, which resolves a DungeonPerformanceConfigSO
 * again on every access. It tries the editor override platform if enabled, otherwise Steam when
 * the Steam manager reports initialized, otherwise Default. When no entry matches, it returns the
 * property's hard-coded fallback.
 */
using TALNENIX.Manager;
using DG.Tweening;
using Dradaria;
using Dradaria.SteamWork;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TALNENIX.Model
{
    public class DungeonGlobalConfigSO : ScriptableObject
    {
        [SerializeField] private AudioClip goldFishBGM;
        [SerializeField] private EXPConfigSO playerLevelExpConfig;
        [SerializeField] private EXPConfigSO dungeonLevelExpConfig;
        [SerializeField] private float playerExpBaseConversionRate = 0.1f;
        [SerializeField] private AnimationCurve playerExpConversionRateByLevelCurve = new AnimationCurve();
        /// <summary>
        /// x is the lower and y the upper clamp bound for the difficulty rates returned here; y
        /// also scales the hero XP multiplier.
        /// </summary>
        [SerializeField] private Vector2 minMaxDifficultyRate = new Vector2(0.1f, 100);

        [SerializeField] private List<PlatformPerformanceConfig> platformPerformanceConfigs = new List<PlatformPerformanceConfig>();

        [SerializeField] private AnimationCurve heroXpRequirementByDifficultyCurve = new AnimationCurve();
        [SerializeField] private float magneticDuration = 1f;
        [SerializeField] private Ease magneticEase = Ease.InCubic;
        [SerializeField] private float minDistanceToPick = 1f;

        // 플랫폼별 설정
        [SerializeField] private TALNENIX.Common.DungeonPlatformType editorOverridePlatform;
        /// <summary>
        /// When true, the platform lookup uses editorOverridePlatform instead of detecting Steam.
        /// </summary>
        [SerializeField] private bool useEditorOverridePlatform = false;
        public AudioClip GoldFishBGM => goldFishBGM;
        public EXPConfigSO PlayerLevelExpConfig => playerLevelExpConfig;
        public EXPConfigSO HeroExpConfig => dungeonLevelExpConfig;
        public float GetMaxDifficultyRate => minMaxDifficultyRate.y;
        public float GetMinDifficultyRate => minMaxDifficultyRate.x;

        public float GetCurrentDifficultyRate
        {
            get
            {
                // Without a live DungeonManager the minimum rate is used, so callers outside a
                // dungeon get the lower bound.
                var loopCount = minMaxDifficultyRate.x;
                if (DungeonManager.HasInstance)
                {
                    loopCount = DungeonManager.Instance.DifficultyRate;
                }
                return GetDifficultyRate(loopCount);
            }
        }

        public float MagneticDuration => magneticDuration;
        public Ease MagneticEase => magneticEase;
        public float MinDistanceToPick => minDistanceToPick;

        /// <summary>
        /// Each of these four values is looked up again on every read; the second argument is
        /// returned only when neither the resolved platform nor Default has an entry with a config
        /// assigned.
        /// </summary>
        public int MaxPickableRenderCount => GetPlatformValue(config => config.MaxPickableRenderCount, 300);

        public float PickableRenderDiameter => GetPlatformValue(config => config.PickableRenderDiameter, 360f);

        public bool EnableMagneticLimit => GetPlatformValue(config => config.EnableMagneticLimit, true);

        public int EnemyMaxSpawnCount => GetPlatformValue(config => config.EnemyMaxSpawnCount, 250);

        public float GetDifficultyRate(float difficultyRate)
        {
            return Mathf.Clamp(difficultyRate, GetMinDifficultyRate, GetMaxDifficultyRate);
        }

        /// <summary>
        /// The level is divided by MaxLevel as a float, so the curve sees the fraction of MaxLevel
        /// (e.g. level 35 with MaxLevel 50 evaluates at 0.7).
        /// </summary>
        public float CalcuatePlayerExp(float dungeonExp, int currentLevel)
        {
            var dungeonLvlUpperBound = PlayerLevelExpConfig.MaxLevel;
            var dungeonLvl = (float)currentLevel / dungeonLvlUpperBound;
            // Example: a base rate of 0.1 and a curve value of 1 at the level fraction give 0.1 /
            // (1 + 1) = 0.05, so 200 dungeon XP becomes 10 player XP; a higher curve value lowers
            // the conversion.
            var exp = dungeonExp * (playerExpBaseConversionRate / (1 + playerExpConversionRateByLevelCurve.Evaluate(dungeonLvl)));
            D.Log($"CalcuatePlayerExp: {exp} for dungeonExp: {dungeonExp} and conversionRate: {(playerExpBaseConversionRate / (1 + playerExpConversionRateByLevelCurve.Evaluate(dungeonLvl)))} with currentLevel: {currentLevel}");
            return exp;
        }

        public float GetXpRequirementInDungeon(float xpRequirement, float difficultyRate)
        {
            // Rates at or above the maximum map to curve time 1. Example: with a max of 100, a
            // rate of 50 gives time 0.5; a curve value of 0.2 makes the multiplier 100 * 0.2 = 20,
            // so a requirement of 30 becomes 600.
            float evaluatedTime = Mathf.Clamp01(difficultyRate / GetMaxDifficultyRate);
            var xpMultiplier = heroXpRequirementByDifficultyCurve.Evaluate(evaluatedTime);
            var actualXpMultiplier = GetMaxDifficultyRate * xpMultiplier;
            var actualXpRequirement = xpRequirement * actualXpMultiplier;
            D.Log($"GetXpRequirementInDungeon: xpRequirement: {xpRequirement}, difficultyRate: {difficultyRate}, xpMulitiplier: {actualXpMultiplier}, actualXpRequirement: {actualXpRequirement}");
            return actualXpRequirement;
        }

        private DungeonPerformanceConfigSO GetActivePlatformPerformanceConfig()
        {
            var targetPlatform = useEditorOverridePlatform ? editorOverridePlatform : ResolveCurrentPlatform();
            // Entries whose config is unassigned are skipped, so the first entry for the platform
            // with a config wins; otherwise the first Default entry with one is used, else null.
            var platformConfig = platformPerformanceConfigs.FirstOrDefault(p => p.Platform == targetPlatform && p.PerformanceConfig != null);
            if (platformConfig != null && platformConfig.PerformanceConfig != null)
            {
                return platformConfig.PerformanceConfig;
            }

            var defaultConfig = platformPerformanceConfigs.FirstOrDefault(p => p.Platform == TALNENIX.Common.DungeonPlatformType.Default && p.PerformanceConfig != null);
            return defaultConfig?.PerformanceConfig;
        }

        private TALNENIX.Common.DungeonPlatformType ResolveCurrentPlatform()
        {
            if (IsSteamInitialized())
            {
                return TALNENIX.Common.DungeonPlatformType.Steam;
            }

            return TALNENIX.Common.DungeonPlatformType.Default;
        }

        private bool IsSteamInitialized()
        {
            try
            {
                // Any exception while reaching the Steam manager is treated as Steam not being
                // initialized, which resolves to Default.
                return Singleton<SteamManager>.HasInstance && Singleton<SteamManager>.Instance.IsSteamInitialized;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private T GetPlatformValue<T>(Func<DungeonPerformanceConfigSO, T> selector, T defaultValue)
        {
            var perfConfig = GetActivePlatformPerformanceConfig();
            return perfConfig != null ? selector(perfConfig) : defaultValue;
        }

        [Serializable]
        public class PlatformPerformanceConfig
        {
            public TALNENIX.Common.DungeonPlatformType Platform;
            public DungeonPerformanceConfigSO PerformanceConfig;
        }
    }
}
