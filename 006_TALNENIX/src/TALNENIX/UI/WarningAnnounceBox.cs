/*
 * Shows infinity-mode warnings as a fading text box. Awake turns the inspector Settings list into
 * a lookup keyed by WarningType and subscribes to InfinityModeWarningEvent until destroy. Each
 * warning formats that type's localized text with the number passed in, sets its colour and
 * replays the fade.
 */
using System.Collections.Generic;
using TALNENIX.Manager;
using DG.Tweening;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
  public class WarningAnnounceBox : MonoBehaviour
  {
    public CanvasGroup WarningCanvas;
    public Text WarningText;

    public List<WarningSetting> Settings;

    [System.Serializable]
    public struct WarningSetting
    {
      public WarningType Type;
      public string WarningTextKey;
      public Color WarningColor;
    }

    private Dictionary<WarningType, WarningSetting> _settingTable;

    private Sequence _sequence;
    public float FadeInDuration = 0.5f;
    public float FadeOutDuration = 3f;

    private void Awake()
    {
      // _settingTable 초기화
      _settingTable = new Dictionary<WarningType, WarningSetting>();
      foreach (var setting in Settings)
      {
        // Dictionary.Add throws on a duplicate key, so each WarningType may appear in Settings
        // only once.
        _settingTable.Add(setting.Type, setting);
      }

      WarningCanvas.alpha = 0f;

      InfinityModeWarningEvent.Register(OnWarning);
    }

    private void UpdateWarningText(string text, Color color)
    {
      if (_sequence != null)
      {
        _sequence.Kill();
      }
      
      _sequence = DOTween.Sequence();
      // Unlike the other banners there is no hold, so with the defaults the box fades in over 0.5
      // seconds and straight back out over 3 seconds.
      _sequence.Append(WarningCanvas.DOFade(1, FadeInDuration).SetEase(Ease.Linear))
          .Append(WarningCanvas.DOFade(0, FadeOutDuration).SetEase(Ease.Linear))
          .Play();

      if (WarningText)
      {
        WarningText.text = text;
        WarningText.color = color;
      }
    }

    private void OnWarning(WarningType type, int num)
    {
      // A WarningType with no entry in Settings throws KeyNotFoundException here.
      var setting = _settingTable[type];
      var text = TALNENIXLocalizationManager.Instance.GetLocalizedText(setting.WarningTextKey);
      // The number goes into the {0} slot of the localized text.
      string warningText = string.Format(text, num);
      UpdateWarningText(warningText, setting.WarningColor);
    }

    private void OnDestroy()
    {
      InfinityModeWarningEvent.Unregister(OnWarning);
    }
  }
}
