/*
 * Lists the play rewards of the current infinity dungeon config. Each Show destroys the rows from
 * the last Show and then builds one row per configured reward. A row shows the start time of the
 * difficulty that matches that reward and the reward's drop count. The page casts the current
 * dungeon manager to InfinityDungeonManager to reach the config.
 */
using TALNENIX.Manager;
using TALNENIX.Model;
using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.UI
{
  public class InfinityModeRewardPage : BaseInfinityModePage
  {
    public InfinityModeRewardInfo RewardInfoPrefab;
    public List<InfinityModeRewardInfo> RewardInfos;
    public Transform container;

    public override InfinityModeResultPageType Type => InfinityModeResultPageType.Reward;

    private void Awake()
    {
      RewardInfos = new List<InfinityModeRewardInfo>();
      // The prefab acts as an inactive template, so every clone is switched on after it is
      // instantiated.
      RewardInfoPrefab.gameObject.SetActive(false);
    }

    public override void Show()
    {
      base.Show();

      foreach (InfinityModeRewardInfo instance in RewardInfos)
      {
        Destroy(instance.gameObject);
      }

      RewardInfos.Clear();

      InfinityModeConfig config = (DungeonManager.Instance as InfinityDungeonManager).Config;

      foreach (InfinityModePlayRewardData reward in config.PlayRewardConfig.Rewards)
      {
        InfinityModeRewardInfo info = Instantiate(RewardInfoPrefab, container);
        info.gameObject.SetActive(true);
        // The first difficulty meta whose Difficulty equals the reward's supplies the Start value
        // shown as the time.
        info.SetUp(config.DifficultyConfig.DifficultyMetaList.Find(x => x.Difficulty == reward.Difficulty).Start, reward.DropCount);
        RewardInfos.Add(info);
      }
    }

    public override void Hide()
    {
      base.Hide();
    }
  }
}
