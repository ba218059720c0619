/*
 * Tracks experience and level on a progression asset, turning a level into its XP threshold
 * through an animation curve scaled by maxXP. Like the other data objects, a template with a
 * runtime clone forwards reads and XP gains to the clone. AddXP keeps raising the level while the
 * accumulated XP reaches the next threshold. RuntimeProgressions snapshots the state, plus the
 * threshold of every level, for saving.
 */
using System.Collections.Generic;
using UnityEngine;
using Welnoria.Attributes;
using UnityEngine.UIElements;
using Welnoria.Events;

namespace Welnoria.Stats
{
    public class StatsProgression : DataObject
    {
        public ProgressionType progressionType = ProgressionType.CustomCurve;

        [SerializeField]
        public int _currentXP;

        [SerializeField]
        public int _currentLevel;

        public int maxXP;
        public int maxLevel;

        public AnimationCurve progressionCurve = new AnimationCurve();

        [SerializeField]
        public List<Texture2D> levelIcons = new List<Texture2D>();

        StatsProgression.ProgressionType lastProgressionType;

        public enum ProgressionType
        {
            CustomCurve = 100,
            Runescape = 200
        }

        /// <summary>
        /// Only CustomCurve computes a threshold; any other progression type returns 0.
        /// </summary>
        public double CalculateXP(int _level)
        {
            if (progressionType == ProgressionType.CustomCurve)
                return CalculateCustomCurve(_level);

            return 0;
        }

        /// <summary>
        /// The curve input equals _level / maxLevel, written as a shift from maxLevel. Example:
        /// with maxLevel 10, _level 5 gives 0.1 * -5 + 1 = 0.5; if the curve gives 0.25 there and
        /// maxXP is 1000, the result is floor(250) = 250.
        /// </summary>
        private double CalculateCustomCurve(int _level)
        {
            float index = (1.0f / maxLevel) * (_level - maxLevel) + 1.0f;
            float value = progressionCurve.Evaluate(index);

            return Mathf.Floor(maxXP * value);
        }

        public int GetCurrentLevel()
        {
            // Forwards only when this is a template that has a clone; otherwise it returns its own
            // field.
            return !isRuntimeInstance && runtimeClone != null ? (runtimeClone as StatsProgression).GetCurrentLevel() : _currentLevel;
        }

        public int GetCurrentXP()
        {
            return !isRuntimeInstance && runtimeClone != null ? (runtimeClone as StatsProgression).GetCurrentXP() : _currentXP;
        }

        public void AddXP(int _xpPoints)
        {
            if (!isRuntimeInstance && runtimeClone != null)
            {
                (runtimeClone as StatsProgression).AddXP(_xpPoints);
                return;
            }

            // XP is cumulative and is never reduced on level-up, so the thresholds are totals.
            // Example: at level 0 with 80 XP and thresholds of 100 and 250 for levels 1 and 2,
            // adding 200 gives 280 and reaches level 2.
            _currentXP += _xpPoints;

            //calculate the needed XP for the next level
            double _neededXP = CalculateXP(_currentLevel + 1);

            // Levels are gained until the accumulated XP no longer reaches the next threshold.
            while (_currentXP >= _neededXP && _currentLevel < maxLevel)
            {
                //Set the current progress level
                _currentLevel += 1;
                _neededXP = CalculateXP(_currentLevel + 1);
            }
        }

        public override SerializableDataObject GetSerializedData()
        {
            return new RuntimeProgressions(this);
        }

        public override void SetSerializedData(object _data)
        {
            RuntimeProgressions _progressionData = _data as RuntimeProgressions;
            _currentXP = _progressionData.currentXP;
            _currentLevel = _progressionData.currentLevel;
            maxXP = _progressionData.maxXP;
            maxLevel = _progressionData.maxLevel;
            progressionCurve = _progressionData.progressionCurve;

            relatedLibraryObject.GetInitialDataObjectByGuid(initialGuid, typeof(StatsProgression));
        }
    }

    public class RuntimeProgressions : SerializableDataObject
    {
        public int currentXP;
        public int currentLevel;
        public int maxXP;
        public int maxLevel;
        public AnimationCurve progressionCurve;

        public List<double> valuePerLevel = new List<double>();

        public RuntimeProgressions(StatsProgression _value)
        {
            currentXP = _value.GetCurrentXP();
            currentLevel = _value.GetCurrentLevel();
            maxXP = _value.maxXP;
            maxLevel = _value.maxLevel;
            progressionCurve = _value.progressionCurve;

            valuePerLevel = new List<double>();

            // The bound is inclusive, covering levels 0 through maxLevel, so maxLevel 10 stores 11
            // thresholds.
            for (int i = 0; i <= maxLevel; i++)
            {
                valuePerLevel.Add(_value.CalculateXP(i));
            }
        }
    }
}
