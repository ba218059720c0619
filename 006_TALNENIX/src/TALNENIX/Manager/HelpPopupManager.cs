/*
 * On each village load, unless a tutorial is running, reads a stored flag. When it is 1 or more,
 * it queues the help popup and resets the flag to 0, so the popup shows once per setting.
 */
using TALNENIX.Common;
using MoreMountains.Tools;
using R3;
using UnityEngine;

namespace TALNENIX.Manager
{
  public class HelpPopupManager : MonoBehaviour
  {
    private void Awake()
    {
      VillageLevelManager.OnLoaded.Subscribe(_ => { OnVillageLoaded(); }).AddTo(this);
    }

    private void OnVillageLoaded()
    {
      if (TutorialManager.Instance.isTutorialRunning)
      {
        return;
      }

      var shouldOpen = TALNENIXSaveLoadManager.Instance.LocalStorage.Get(LocalSaveKey.SHOULD_OPEN_HELP_POPUP, 0);
      if (shouldOpen >= 1)
      {
        PopupManager.QueuingPopup(PopupType.HelpPopup);
        TALNENIXSaveLoadManager.Instance.LocalStorage.Set(LocalSaveKey.SHOULD_OPEN_HELP_POPUP, 0);
      }
    }
  }

}
