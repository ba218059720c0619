/*
 * Tracks a character's experience and level on a runtime clone of a progression asset, turning
 * added XP into level-ups, unlock points and a level-up event. Calls made on the asset instance
 * are forwarded to its runtime clone, while settings such as maxLevel, maxXP and the curve are
 * read from the initial data object. Progress within a level is derived from an animation curve
 * scaled by maxXP.
 */
using Welnoria.Attributes;
using Welnoria.Stats;
using UnityEngine;
using R3;
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace TALNENIX.Model
{
    public class ExperienceProgression : StatsProgression
    {
        /// <summary>
        /// Emits once per AddXP call that gains at least one level, not once per level gained.
        /// </summary>
        public Subject<Unit> OnLevelUp { get; private set; } = new Subject<Unit>();

        public void AddXP(int _xpPoints, bool sendEvent = true)
        {
            // Non-runtime instances forward to their clone so XP always lands on the runtime
            // state.
            if (!isRuntimeInstance)
            {
                ((ExperienceProgression)runtimeClone).AddXP(_xpPoints, sendEvent);
                return;
            }

            _currentXP += _xpPoints;

            // Thresholds are computed by the initial data object rather than by this clone.
            ExperienceProgression tempLevelExperience = (ExperienceProgression)GetInitialDataObject();
            var levelUp = 0;
            
            //已达到下一段的经验值，通过While循环兼容直接一次性吃到高级经验球直接升高多级的情况
            double xpToNextLevel = tempLevelExperience.CalculateXP(_currentLevel + 1);

            while (_currentXP >= xpToNextLevel)
            {
                //已经到达最高等级，停止执行
                if (_currentLevel >= maxLevel) break;
            
                _currentLevel = _currentLevel + 1;
                // With sendEvent false the level still rises but levelUp stays 0, so neither the
                // event nor any unlock points follow.
                if (sendEvent)
                    levelUp += 1;
                
                xpToNextLevel = tempLevelExperience.CalculateXP(_currentLevel + 1);
            }

            if (levelUp > 0)
            {

                if (sendEvent)
                {
                    OnLevelUp.OnNext(Unit.Default);
                }
                // Grants one unlock point per level gained; e.g. crossing two thresholds in one
                // call adds 2.
                MMPersistentSingleton<PlayerManager>.Instance.AddUnlockPoints(levelUp);
                

            }
        }


        public virtual float Progress
        {
            get
            {
                if (!isRuntimeInstance)
                {
                    return ((ExperienceProgression)runtimeClone).Progress;
                }
                
                ExperienceProgression tempLevelExperience = (ExperienceProgression)GetInitialDataObject();

                int maxLevel = tempLevelExperience.maxLevel;
                // At the top level the bar reports 0 rather than a fraction.
                if (_currentLevel == maxLevel) return 0;

                //在当前等级中进度获取

                var prevExp = (int)tempLevelExperience.CalculateEXPCurve(_currentLevel);

                var requiredExp = (int)tempLevelExperience.CalculateEXPCurve(_currentLevel + 1) - prevExp;

                // Example: prevExp 300, next level at 500 and current XP 400 give (400 - 300) /
                // 200 = 0.5.
                return (float)(GetCurrentXP() - prevExp) / requiredExp;
            }
        }

        /// <summary>
        /// 根据传入的经验值进度，反查等级，并且返回进度
        /// </summary>
        /// <param name="exp"></param>
        /// <returns></returns>
        public virtual float CalculateProgressByExp(int exp)
        {
            // Works only from the initial data object and the given XP, without reading this
            // instance's current level.
            ExperienceProgression tempLevelExperience = (ExperienceProgression)GetInitialDataObject();

            int maxLevel = tempLevelExperience.maxLevel;

            //在当前等级中进度获取
            var tempLevel = 0;
            // Walks levels up from 0 until the XP is below the next threshold or maxLevel is
            // reached.
            double xpToNextLevel = tempLevelExperience.CalculateXP(tempLevel + 1);

            while (exp >= xpToNextLevel)
            {
                //已经到达最高等级，停止执行
                if (tempLevel >= maxLevel)
                    break;

                tempLevel++;

                xpToNextLevel = tempLevelExperience.CalculateXP(tempLevel + 1);
            }

            if (tempLevel == maxLevel) return 0;

            var prevExp = (int)tempLevelExperience.CalculateEXPCurve(tempLevel);
            var requiredExp = (int)tempLevelExperience.CalculateEXPCurve(tempLevel + 1) - prevExp;

            return (float)(exp - prevExp) / requiredExp;
        }
        
        // ----------------------------------------------------------------
        public virtual double CalculateEXPCurve(int level)
        {
            int maxLevel = this.maxLevel;
            
            // Simplifies to level / maxLevel, so level 25 of 50 samples the curve at 0.5; maxLevel
            // must be above zero.
            float progress = (1.0f / maxLevel) * (level - maxLevel) + 1;

            float curveProgress = progressionCurve.Evaluate(progress);

            return maxXP * curveProgress;
        }

        public virtual void ResetProgression()
        {
            if (!isRuntimeInstance)
            {
                ((ExperienceProgression)runtimeClone).ResetProgression();
                return;
            }

            _currentXP = 0;
            _currentLevel = 0;
        }
        
        /// <summary>
        /// Unlike the other members this writes to the instance it is called on, then copies maxXP,
        /// maxLevel and the curve from the initial data object.
        /// </summary>
        public virtual void LoadData(int xp, int level)
        {
            _currentXP = xp;
            _currentLevel = level;
            ExperienceProgression tempLevelExperience = (ExperienceProgression)GetInitialDataObject();
            maxXP = tempLevelExperience.maxXP;
            maxLevel = tempLevelExperience.maxLevel;
            progressionCurve = tempLevelExperience.progressionCurve;
        }
    }
}
