/*
 * Tracks hero experience and level against an XP curve from EXPConfigSO, scaled by
 * DungeonGlobalConfigSO using the current difficulty rate. currentXP is a running total, not XP
 * within the level, so level thresholds come from GetRequiredXP. AddXP first rescales the stored
 * XP if the difficulty changed, lifts it to at least the current level's threshold, adds the gain
 * and checks for a level-up. Each change is published both on this instance's OnExpEvents subject
 * and on the static HeroRuntimeExpEvent stream.
 */
using System;
using TALNENIX.Model;
using Dradaria;
using Dradaria.Extensions;
using Newtonsoft.Json;
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    [Serializable]
    public class HeroRuntimeExp
    {
        public float currentXP;
        public int currentLevel;
        public int MaxLevel => _config.MaxLevel;
        private readonly EXPConfigSO _config;
        private readonly DungeonGlobalConfigSO _dungeonGlobalConfig;
        /// <summary>
        /// Difficulty rate seen at the last rescale. A value of -1 means none is recorded yet, so
        /// the first AddXP only records it.
        /// </summary>
        private float _cachedDifficultyRate = -1f;

        public Subject<HeroRuntimeExpEvent> OnExpEvents { get; } = new Subject<HeroRuntimeExpEvent>();

        /// <summary>
        /// Fraction of the way from the current level's threshold to the next. For example,
        /// thresholds 100 and 300 with currentXP 200 give 0.5. At max level the result is 1, and a
        /// non-positive span gives 0.
        /// </summary>
        public virtual float Progress
        {
            get
            {
                int maxLevel = _config.MaxLevel;
                if (currentLevel >= maxLevel)
                {
                    return 1f;
                }

                float currentLevelXP = GetRequiredXP(currentLevel);
                float nextLevelXP = GetRequiredXP(currentLevel + 1);

                float denominator = nextLevelXP - currentLevelXP;
                if (denominator <= 0f)
                {
                    return 0f;
                }

                float numerator = currentXP - currentLevelXP;
                // XP below the current threshold counts as no progress rather than a negative
                // fraction.
                if (numerator < 0f)
                {
                    numerator = 0f;
                }

                return (float)(numerator / denominator);
            }
        }

        public HeroRuntimeExp(EXPConfigSO config, DungeonGlobalConfigSO dungeonGlobalConfig)
        {
            _config = config;
            _dungeonGlobalConfig = dungeonGlobalConfig;
            _cachedDifficultyRate = -1f;
        }

        public void AddXP(float exp)
        {
            // Negative gains are rejected with a warning and change nothing.
            if (exp < 0)
            {
                D.Warn($"AddXP: 음수 경험치 입력 감지 exp: {exp}");
                return;
            }

            RescaleExpOnDifficultyChange();

            float currentLevelXP = GetRequiredXP(currentLevel);
            // XP below the current level's threshold is raised to it first, so each gain counts
            // from at least the start of the level.
            if (currentXP < currentLevelXP)
            {
                currentXP = currentLevelXP;
            }

            currentXP += exp;
            PublishExpEvent(HeroRuntimeExpEventType.AddExp);

            CheckLevelUp();
        }

        /// <summary>
        /// Base curve value for the level, converted to the in-dungeon requirement at the current
        /// difficulty rate; it is computed again on each call.
        /// </summary>
        public float GetRequiredXP(int level)
        {
            double exp = _config.CalculateExpCurve(level);

            float difficultyRate = _dungeonGlobalConfig.GetCurrentDifficultyRate;
            exp = _dungeonGlobalConfig.GetXpRequirementInDungeon((float)exp, difficultyRate);
            D.Log($"GetRequiredXP: {exp} for level: {level} with difficultyRate: {difficultyRate}");
            return (float)exp;
        }

        public void CheckLevelUp()
        {
            int maxLevel = _config.MaxLevel;
            float requiredXP = GetRequiredXP(currentLevel + 1);
            int levelUps = 0;

            // At most one level is gained per call, even when XP passes several thresholds. For
            // example, with level 2 at 100 and level 3 at 200, a hero at level 1 with 250 XP only
            // reaches level 2; the next AddXP checks again. Nothing happens once currentLevel
            // reaches MaxLevel.
            if (currentXP >= requiredXP && currentLevel < maxLevel)
            {
                currentLevel++;
                levelUps++;
                PublishExpEvent(HeroRuntimeExpEventType.LevelUp);
            }
        }

        /// <summary>
        /// Restores saved values as given, without rescaling, and announces an Update.
        /// </summary>
        public void Load(float exp, int level)
        {
            currentXP = exp;
            currentLevel = level;
            PublishExpEvent(HeroRuntimeExpEventType.Update);
        }

        /// <summary>
        /// When the difficulty rate has changed since the last call, XP is remapped so the hero
        /// keeps the same fraction of progress within the current level under the new thresholds.
        /// </summary>
        public void RescaleExpOnDifficultyChange()
        {
            if (_cachedDifficultyRate < 0)
            {
                _cachedDifficultyRate = _dungeonGlobalConfig.GetCurrentDifficultyRate;
                return;
            }

            float newRate = _dungeonGlobalConfig.GetCurrentDifficultyRate;
            if (Mathf.Approximately(_cachedDifficultyRate, newRate))
            {
                return;
            }

            float prevRate = _cachedDifficultyRate;
            _cachedDifficultyRate = newRate;

            // 현재 레벨이나 XP가 없으면 리스케일 불필요
            if (currentLevel <= 0 || currentXP <= 0f)
            {
                return;
            }

            // 이전/신규 난이도에서의 레벨 경계 XP
            float prevCurrentLevelBase =
                _dungeonGlobalConfig.GetXpRequirementInDungeon((float)_config.CalculateExpCurve(currentLevel), prevRate);
            float prevNextLevelBase =
                _dungeonGlobalConfig.GetXpRequirementInDungeon((float)_config.CalculateExpCurve(currentLevel + 1),
                    prevRate);
            float prevSpan = prevNextLevelBase - prevCurrentLevelBase;
            // A non-positive span leaves XP unchanged. The new rate was already recorded above, so
            // the next change is measured from it.
            if (prevSpan <= 0f)
            {
                return;
            }

            // 현재 레벨 내에서 진행률(0~1) 계산
            float delta = currentXP - prevCurrentLevelBase;
            // XP at or below the old level start has no progress to carry over.
            if (delta <= 0f)
            {
                return;
            }

            // Example: old thresholds of 100 and 300 with currentXP 200 give progress 0.5. With
            // new thresholds of 150 and 450, XP then becomes 300.
            float progress = delta / prevSpan;

            float newCurrentLevelBase =
                _dungeonGlobalConfig.GetXpRequirementInDungeon((float)_config.CalculateExpCurve(currentLevel), newRate);
            float newNextLevelBase =
                _dungeonGlobalConfig.GetXpRequirementInDungeon((float)_config.CalculateExpCurve(currentLevel + 1),
                    newRate);
            float newSpan = newNextLevelBase - newCurrentLevelBase;
            if (newSpan <= 0f)
            {
                return;
            }

            // 진행률을 유지한 채 새 경계에 매핑
            currentXP = newCurrentLevelBase + progress * newSpan;
            PublishExpEvent(HeroRuntimeExpEventType.Update);
        }

        /// <summary>
        /// Publishing to both the instance subject and the static stream lets listeners follow
        /// either this one object or all XP changes.
        /// </summary>
        private void PublishExpEvent(HeroRuntimeExpEventType eventType)
        {
            OnExpEvents.OnNext(new HeroRuntimeExpEvent(eventType, this));
            HeroRuntimeExpEvent.Trigger(eventType, this);
        }
    }
}
