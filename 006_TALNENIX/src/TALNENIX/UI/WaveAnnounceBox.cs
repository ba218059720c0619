/*
 * Shows the wave and boss announcement box. DungeonWaveAnnounceEvent is a static event hub:
 * callers Trigger a DungeonAnnounceType, and each registered WaveAnnounceBox receives it while
 * enabled. For CutScene the box is hidden at once. For MostWave and Boss it is filled with the
 * normal or boss sprite and text, then a DOTween sequence holds it and fades it out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TALNENIX.Manager;
using Welnoria;
using Welnoria.Attributes;
using Welnoria.Localization;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using UnityEngine.Localization;

namespace TALNENIX.UI
{
  public struct DungeonWaveAnnounceEvent
  {
    public delegate void Delegate(DungeonAnnounceType eventType);

    static event Delegate OnEvent;

    /// <summary>
    /// Runs when play mode starts and clears the static event, so handlers from an earlier play
    /// session do not linger when domain reload is off.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    static void RuntimeInitialization()
    {
      OnEvent = null;
    }

    public static void Register(Delegate callback)
    {
      OnEvent += callback;
    }

    public static void Unregister(Delegate callback)
    {
      OnEvent -= callback;
    }

    public static void Trigger(DungeonAnnounceType eventType)
    {
      OnEvent?.Invoke(eventType);
    }
  }

  public class WaveAnnounceBox : MonoBehaviour
  {
    public CanvasGroup CanvasGroup;
    public Image MobImage;
    public Text WaveText;

    public float FadeInDuration;
    public float FadeOutDuration;
    public float DurationTime;

    public Color TextColor;

    public Sprite NormalMark;
    public Sprite BossMark;

    Sequence _sequence;

    void OnDungeonEvent(DungeonAnnounceType eventType)
    {
      switch(eventType)
      {
        // Hiding still goes through SetWaveBox, so the normal sprite and text are written even
        // though alpha is 0.
        case DungeonAnnounceType.CutScene:
          SetWaveBox(false, false);
          break;
        case DungeonAnnounceType.MostWave:
          SetWaveBox(false, true);
          UpdateWaveAnnounceBox();
          break;
        case DungeonAnnounceType.Boss:
          SetWaveBox(true, true);
          UpdateWaveAnnounceBox();
          break;
        default:
          break;
      }
    }
    /// <summary>
    /// Only isActive affects visibility. isBoss only picks the sprite and the localized text.
    /// </summary>
    void SetWaveBox(bool isBoss, bool isActive = true)
    {
      if (!isActive)
      {
        CanvasGroup.alpha = 0;
      }
      else 
      {
        CanvasGroup.alpha = 1;
      }

      if (isBoss)
      {
        MobImage.sprite = BossMark;
        WaveText.text = TALNENIXLocalizationManager.Instance.GetLocalizedText(BossEventText.initialGuid);
      }
      else
      {
        MobImage.sprite = NormalMark;
        WaveText.text = TALNENIXLocalizationManager.Instance.GetLocalizedText(NormalEventText.initialGuid);
      }
    }
    void UpdateWaveAnnounceBox()
    {
      if (_sequence != null)
      {
        _sequence.Kill();
      }

      _sequence = DOTween.Sequence();
      // SetWaveBox has already set alpha to 1, so the first fade is effectively a hold. The box
      // stays fully visible for FadeInDuration plus DurationTime and then fades over
      // FadeOutDuration.
      _sequence.Append(CanvasGroup.DOFade(1, FadeInDuration).SetEase(Ease.Linear))
          .AppendInterval(DurationTime)
          .Append(CanvasGroup.DOFade(0, FadeOutDuration).SetEase(Ease.Linear))
          .Play();
    }

    public UILocalization NormalEventText;
    public UILocalization BossEventText;
    void OnEnable()
    {
      CanvasGroup.alpha = 0f;
      // The three-component constructor forces alpha to 1 before the colour is applied to the
      // text.
      TextColor = new Color(TextColor.r, TextColor.g, TextColor.b);
      WaveText.color = TextColor;

      DungeonWaveAnnounceEvent.Register(OnDungeonEvent);
    }

    void OnDisable()
    {
      DungeonWaveAnnounceEvent.Unregister(OnDungeonEvent);
    }
  }
}
