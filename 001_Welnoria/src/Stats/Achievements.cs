/*
 * Tracks a score toward an unlock threshold for an achievement. A template asset forwards its
 * reads and point additions to its runtime clone, and only the clone keeps the live score. When
 * the score reaches totalScore, the clone marks itself unlocked, raises its event and runs its
 * logic graph once. AchievementsRuntime snapshots the score and the unlock flag for saving, and
 * SetSerializedData writes them back.
 */
using UnityEngine;
using UnityEngine.UIElements;
using Welnoria.Localization;
using Welnoria.Helpers;
using Welnoria.UI;
using Welnoria.Logic;
using UnityEngine.UI;
using Welnoria.Attributes;
using Welnoria.Events;
using Welnoria.Debugging;

namespace Welnoria.Stats
{
    public class StatsAchievement : DataObject
    {
        private int currentScore;
        private bool isUnlocked;

        public Welnoria.Localization.Localization localizedTitle;
        public Welnoria.Localization.Localization localizedDescription;

        public int totalScore;
        public StatsEvents OnAchievementUnlocked;
        public LogicGraph AchievementUnlockedLogic;

        public int CurrentScore
        {
            get
            {
                return isRuntimeInstance ? currentScore : (runtimeClone as StatsAchievement).CurrentScore;
            }

        }

        public bool IsUnlocked
        {
            get
            {
                return isRuntimeInstance ? isUnlocked : (runtimeClone as StatsAchievement).IsUnlocked;
            }
        }

        public void ResetScore()
        {
            currentScore = 0;

        }

        /// <summary>
        /// Points added after unlocking are dropped. Example: with totalScore 100 and a score of
        /// 90, adding 15 gives 105, which unlocks; a later AddPoints(5) leaves the score at 105.
        /// </summary>
        public void AddPoints(int _points)
        {
            if (isRuntimeInstance == false)
            {
                (runtimeClone as StatsAchievement).AddPoints(_points);
                return;
            }

            if (isUnlocked == true)
                return;

            currentScore += _points;


            if (currentScore >= totalScore)
            {
                isUnlocked = true;
                OnAchievementUnlocked?.Raise(new StatsEventData(null, this, null));
                AchievementUnlockedLogic?.ExecuteGraph(null, null, null);
            }

        }

        public override SerializableDataObject GetSerializedData()
        {
            return new AchievementsRuntime(this);
        }

        /// <summary>
        /// Restores only the score and the flag; the event and graph references stay as they are on
        /// this instance.
        /// </summary>
        public override void SetSerializedData(object _data)
        {
            currentScore = (_data as AchievementsRuntime).currentScore;
            isUnlocked = (_data as AchievementsRuntime).isUnlocked;
        }
    }

    public class AchievementsRuntime : SerializableDataObject
    {
        public int currentScore;
        public bool isUnlocked;

        public AchievementsRuntime(StatsAchievement _data)
        {
            currentScore = _data.CurrentScore;
            isUnlocked = _data.IsUnlocked;
        }

    }
}
