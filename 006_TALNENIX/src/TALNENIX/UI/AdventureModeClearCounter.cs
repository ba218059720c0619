/*
 * Each time the object is enabled, looks up the localized title for the stored GUID and writes it
 * to the text with the achievement's CurrentScore in its {0} slot. If no Text is assigned, nothing
 * is updated.
 */
using TALNENIX.Manager;
using Welnoria.Localization;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace TALNENIX.UI
{
  public class AdventureModeClearCounter : MonoBehaviour
  {
    public Model.AchievementData clearCount;
    public UILocalization adventureModeClearCountTitle;
    public Text clearCounterText;

    public void OnEnable()
    {
      if (clearCounterText)
      {
        var text =
          TALNENIXLocalizationManager.Instance.GetLocalizedText(adventureModeClearCountTitle.initialGuid);
        clearCounterText.text = string.Format(text, clearCount.CurrentScore);
      }
    }
  }
}
