/*
 * Asset tying a stage's reward to an achievement and to the stage targets that get an unlock
 * attempt after a clear.
 */
using UnityEngine;

namespace TALNENIX.Model
{
    public class DungeonRewardSetting : ScriptableObject
    {
        [SerializeField] private AchievementData achievement;
        public AchievementData Achievement
        {
            get
            {
                if (achievement == null)
                    return null;
                // Returns the achievement's runtimeClone cast with as, so the result is null when
                // that clone is not an AchievementData.
                return achievement.runtimeClone as AchievementData;
            }
        }

        [Tooltip("스테이지 클리어 시 자동으로 Unlock 시도할 대상 리스트")]
        [SerializeField] private System.Collections.Generic.List<DungeonStageTarget> unlockStageTargets = new System.Collections.Generic.List<DungeonStageTarget>();

        public System.Collections.Generic.List<DungeonStageTarget> UnlockStageTargets => unlockStageTargets;
    }
}
