/*
 * Data for the endless mode: entry costs, map, a list of difficulty steps with start times, and
 * rewards keyed by exact difficulty. Play time is mapped to the highest difficulty whose start it
 * has passed, and that difficulty picks the reward entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TALNENIX.Model
{
    [Serializable]
    public class InfinityModeConfig : UnityEngine.ScriptableObject
    {
        public List<CostMeta> EnterCosts;
        public MapChunkData Map;
        public InfinityModeDifficultyConfig DifficultyConfig;
        public InfinityModePlayRewardConfig PlayRewardConfig;
        public float DungeonExpRate = 1f;

        public int GetHighestDifficultyReachedWithPlayTime(float playTime)
        {
            return DifficultyConfig.GetHighestDifficultyReachedWithPlayTime(playTime);
        }

        public InfinityModePlayRewardData GetPlayRewardData(int difficulty)
        {
            // Returns the first reward whose Difficulty equals the argument exactly, or null;
            // difficulties between entries get no reward.
            return PlayRewardConfig.Rewards.FirstOrDefault(x => x.Difficulty == difficulty);
        }
    }

    [Serializable]
    public class DifficultyLoop
    {
        public int AddDifficultyPerSecond;
        public float DifficultyRateToAdd;
    }

    [Serializable]
    public class InfinityModeDifficultyMeta
    {
        public int Difficulty;
        public float DifficultyRate;
        public DifficultyLoop DifficultyLoop;
        public int Start;
    }

    [Serializable]
    public class InfinityModeDifficultyConfig
    {
        public List<InfinityModeDifficultyMeta> DifficultyMetaList;

        public int GetHighestDifficultyReachedWithPlayTime(float playTime)
        {
            // Entries need not be ordered. Example: starts of 0, 60 and 120 with difficulties 1, 2
            // and 3 and a playTime of 90 give 2. If no entry has started, Max over the empty
            // sequence throws InvalidOperationException.
            return DifficultyMetaList
                .Where(x => x.Start <= playTime)
                .Max(x => x.Difficulty);
        }
    }

    [Serializable]
    public class InfinityModePlayRewardConfig : UnityEngine.ScriptableObject
    {
        public List<InfinityModePlayRewardData> Rewards;

        public InfinityModePlayRewardData GetRewardData(int difficulty)
        {
            // Same exact-match lookup as InfinityModeConfig.GetPlayRewardData, on this config's
            // own list.
            return Rewards.FirstOrDefault(x => x.Difficulty == difficulty);
        }
    }

    [Serializable]
    public class InfinityModePlayRewardData
    {
        [UnityEngine.Tooltip("무한 모드에서 드랍되는 전리품 상자입니다.")]
        public UnityEngine.GameObject Drop;

        [UnityEngine.Tooltip("보상을 얻기위해 도달해야 하는 난이도입니다.")]
        public int Difficulty;

        [UnityEngine.Tooltip("무한 모드에서 드랍되는 전리품 상자의 개수입니다.")]
        public int DropCount = 1;

        [UnityEngine.Tooltip("무한 모드에서 드랍되는 전리품 상자의 랜덤 오프셋입니다.")]
        public UnityEngine.Vector2 DropRandomOffset = UnityEngine.Vector2.zero;
    }

    [Serializable]
    public class SignalData
    {
        public string SignalTitleKey;
        public int StartTime;
    }
}
