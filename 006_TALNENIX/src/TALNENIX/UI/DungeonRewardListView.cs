using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// The earned rewards, one row each; rows are rebuilt on every draw and rows without a resource
    /// are skipped.
    /// </summary>
    public class DungeonRewardListView : MonoBehaviour
    {
        public Transform container;
        public DungeonRewardController rewardPrefab;

        protected List<DungeonRewardController> _rewards = new List<DungeonRewardController>();

        public virtual void Draw(List<RewardItemDataWrapper> rewards)
        {
            foreach (var reward in _rewards)
            {
                Destroy(reward.gameObject);
            }
            _rewards.Clear();

            foreach (var reward in rewards)
            {
                if (reward.reward == null) continue;
                var item = Instantiate(rewardPrefab, container);
                item.Initialization(reward);
                _rewards.Add(item);
            }
        }
    }
}
