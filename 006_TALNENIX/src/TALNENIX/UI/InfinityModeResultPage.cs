/*
 * Shows the end-of-run result for infinity mode. Show first resets every field to zero
 * placeholders and then calls LoadResultData. LoadResultData reads the play time, kill count and
 * earned resources from the current dungeon manager, and the best time and new-record flag from
 * local storage, then writes them all through SetUpResult. When the current dungeon manager is not
 * an InfinityDungeonManager, the placeholders stay on screen. Both buttons leave the scene, and
 * each clears the stored slot machine buff list only when it holds exactly three entries.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using Welnoria.Techtree;
using MoreMountains.Tools;
using System.Linq;
using TMPro;
using UnityEngine;

namespace TALNENIX.UI
{
  public class InfinityModeResultPage : BaseInfinityModePage
  {
    public TMP_Text TimeText;
    public TMP_Text BestTimeText;
    public GameObject IsNewRecordGO;

    private int _bestDifficulty = 1;
    private float _bestTime;

    public TMP_Text RewardText;
    public TMP_Text KillCountText;

    public override InfinityModeResultPageType Type => InfinityModeResultPageType.Result;

    public override void Show()
    {
      base.Show();

      TimeText.text = "00:00:00";
      KillCountText.text = "0";
      RewardText.text = "0";
      BestTimeText.text = "00:00:00";
      IsNewRecordGO.SetActive(false);

      LoadResultData();
    }

    private void LoadResultData()
    {
      InfinityDungeonManager manager = DungeonManager.Instance as InfinityDungeonManager;
      // The cast gives null for any other dungeon manager type, so the page keeps the zeros
      // written by Show.
      if (manager == null) return;

      float playTime = manager.PlayTime;
      LocalStorage storage = TALNENIXSaveLoadManager.Instance.LocalStorage;
      // The new-record flag and best time come from storage and are not compared with this run's
      // time here.
      bool isNewRecord = storage.Get(LocalSaveKey.INFINITY_MODE_IS_NEW_RECORD, false);
      _bestTime = storage.Get(LocalSaveKey.INFINITY_MODE_BEST_TIME, 0f);
      int killCount = manager.KillCount;
      // The reward is the sum of the resources picked up in this run.
      int[] resources = manager.EarnedDict.Values.ToArray();

      int reward = resources.Sum();
      SetUpResult(playTime, killCount, reward, isNewRecord);
    }

    public override void Hide()
    {
      base.Hide();
    }

    public void SetUpResult(float time, int killCount, int reward, bool isNewRecord)
    {
      // The "hh" specifier shows only the hours component and drops whole days, so 3725 seconds
      // reads "01:02:05".
      TimeText.text = System.TimeSpan.FromSeconds(time).ToString(@"hh\:mm\:ss");
      BestTimeText.text = System.TimeSpan.FromSeconds(_bestTime).ToString(@"hh\:mm\:ss");
      KillCountText.text = killCount.ToString();
      // This adds digit grouping using the current culture, so 12345 becomes "12,345" with a comma
      // separator.
      RewardText.text = $"{reward:#,0}";
      IsNewRecordGO.SetActive(isNewRecord);
    }

    public void OnConfirmButtonClick()
    {
      SceneNavigator.Instance.BackToVillage(null, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);

      // The list is reset only at exactly three buffs, so a partial list carries into the next
      // run.
      if(TALNENIXSaveLoadManager.Instance.LocalStorage.Get(LocalSaveKey.INFINITY_MODE_SLOT_MACHINE_BUFF_LIST, new System.Collections.Generic.List<int>()).Count == 3)
        TALNENIXSaveLoadManager.Instance.LocalStorage.Set(LocalSaveKey.INFINITY_MODE_SLOT_MACHINE_BUFF_LIST, new System.Collections.Generic.List<int>());
    }

    public void OnRetryButtonClick()
    {
      SceneNavigator.Instance.LoadScene(SceneNavigatorKey.INFINITY_DUNGEON, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);

      if (TALNENIXSaveLoadManager.Instance.LocalStorage.Get(LocalSaveKey.INFINITY_MODE_SLOT_MACHINE_BUFF_LIST, new System.Collections.Generic.List<int>()).Count == 3)
        TALNENIXSaveLoadManager.Instance.LocalStorage.Set(LocalSaveKey.INFINITY_MODE_SLOT_MACHINE_BUFF_LIST, new System.Collections.Generic.List<int>());
    }
  }
}
