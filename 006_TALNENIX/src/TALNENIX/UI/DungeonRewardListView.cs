using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// The earned rewards, one row each; rows without a resource are skipped.
    /// </summary>
    public class DungeonRewardListView : MonoBehaviour
    {
        public Transform container;
        public DungeonRewardController rewardPrefab;

        protected List<DungeonRewardController> _rewards = new List<DungeonRewardController>();

        public virtual void Draw(List<RewardItemDataWrapper> rewards)
        {
            PooledCards.Draw(_rewards, rewardPrefab, container, rewards.Where(x => x.reward != null).ToList(),
                (row, reward) => row.Initialization(reward));
        }
    }
}
