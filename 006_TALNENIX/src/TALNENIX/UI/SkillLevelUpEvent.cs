/*
 * Shows a banner when HeroSkillEvent reports OnSkillAdded for a non-default skill. Skills of level
 * 4 or more count as legendary. They get the per-instance rainbow material, LegendSkill_Color and
 * the legend text in place of the number. UpdateSkillLevelUp runs a DOTween sequence of fade in,
 * hold and fade out. While it runs, _isActive makes Update scroll the rainbow shader's angle.
 */
using TALNENIX.Manager;
using DG.Tweening;
using MoreMountains.Tools;
using Welnoria;
using Welnoria.Attributes;
using Welnoria.Localization;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using UnityEngine.Serialization;
using TALNENIX.Model;
namespace TALNENIX.UI
{
  public class SkillLevelUpEvent : MonoBehaviour
  {
    public CanvasGroup CanvasGroup;
    public Text LevelUpText;
    public Image TextPanelImage;
    public Sprite Normal;
    
    public Material RainbowMaterial;

    public float FadeInTime = 0.5f;
    public float FadeOutTime = 0.3f;
    public float DurationTime = 3f;
    public Color LegendSkill_Color;

    private Material _instanceMaterial;
    private Sequence _sequence;
    /// <summary>
    /// Rainbow angle in degrees, kept in the range 0 to 360.
    /// </summary>
    private float _degOffset;

    public UILocalization LevelUpLocalization;
    public UILocalization LegendLocalization;

    /// <summary>
    /// True from the start of a banner until its sequence reaches the final callback. Update only
    /// moves the rainbow while this is true.
    /// </summary>
    private bool _isActive;

    private void OnEnable()
    {
      CanvasGroup.alpha = 0f;
      LevelUpText.color = Color.white;
      TextPanelImage.sprite = Normal;
      
      // A fresh copy is made on each enable and destroyed in OnDisable, so changing the shader
      // float never changes the shared RainbowMaterial asset.
      _instanceMaterial = new Material(RainbowMaterial);
      // The three-component Color constructor sets alpha to 1, so the inspector colour's alpha is
      // discarded.
      LegendSkill_Color = new Color(LegendSkill_Color.r, LegendSkill_Color.g, LegendSkill_Color.b);

      HeroSkillEvent.Register(OnSkillLevelUpEvent_UI);
    }

    private void OnDisable()
    {
      if (_instanceMaterial != null)
      {
        Destroy(_instanceMaterial);
      }
      
      HeroSkillEvent.Unregister(OnSkillLevelUpEvent_UI);
    }

    private void Update()
    {
      if (_isActive && _instanceMaterial != null)
      {
        // Unscaled time keeps the rainbow moving at 180 degrees per second even if Time.timeScale
        // is 0, which is half a turn per second.
        _degOffset += 180f * Time.unscaledDeltaTime;
        if (_degOffset > 360f)
        {
          _degOffset %= 360f;
        }
        // The property name has to match the shader exactly, including its capitalization.
        _instanceMaterial.SetFloat("_DegOFfset", _degOffset);
      }
    }

    private void OnSkillLevelUpEvent_UI(HeroSkillEventTypes type, SkillBaseSO skillData)
    {
      if (type == HeroSkillEventTypes.OnSkillAdded)
      {
        SkillLevelUp(skillData);
      }
    }

    public void SkillLevelUp(SkillBaseSO skillData)
    {
      if (skillData.isDefaultSkill)
      {
        return;
      }

      // Level 4 and above switches to the legendary styling. SetSkillLevelUpText uses the same
      // threshold.
      var isLegendSkill = skillData.level >= 4;
      SetSkillLevelUpColor(isLegendSkill);
      
      var skillName = TALNENIXLocalizationManager.Instance.GetLocalizedText(skillData.titleKey);
      SetSkillLevelUpText(skillData.level, skillName);

      UpdateSkillLevelUp();
    }
    
    private void UpdateSkillLevelUp()
    {
      // A newer level-up kills the running banner and starts over. The killed sequence's final
      // callback never runs, but _isActive is set to true again right below.
      if (_sequence != null)
      {
        _sequence.Kill();
      }

      _isActive = true;

      _sequence = DOTween.Sequence();
      // With the defaults, the banner takes 0.5 seconds in, 3 seconds held and 0.3 seconds out,
      // for 3.8 seconds in total.
      _sequence.Append(CanvasGroup.DOFade(1, FadeInTime)
            .SetEase(Ease.Linear))
          .AppendInterval(DurationTime)
          .Append(CanvasGroup.DOFade(0, FadeOutTime)
            .SetEase(Ease.Linear))
          .AppendCallback(() => _isActive = false)
          .Play();
    }

    protected void SetSkillLevelUpText(int level, string skillName)
    {
      var levelUpText =
        TALNENIXLocalizationManager.Instance.GetLocalizedText(LevelUpLocalization.initialGuid);
      if (level < 4)
      {
        // A level-2 skill reads as skill name, level-up text, then "2".
        LevelUpText.text = $"{skillName} {levelUpText} {level}";
      }
      else
      {
        var legendText = TALNENIXLocalizationManager.Instance.GetLocalizedText(LegendLocalization.initialGuid);
        LevelUpText.text = $"{skillName} {levelUpText} {legendText}  ";
      }
    }

    protected void SetSkillLevelUpColor(bool maxLevel)
    {
      if (maxLevel)
      {
        TextPanelImage.material = _instanceMaterial;
        LevelUpText.color = LegendSkill_Color;
      }
      else
      {
        // Clearing the material returns the panel to the default UI material after a legendary
        // banner.
        TextPanelImage.material = null;
        LevelUpText.color = Color.white;
      }
    }
  }
}
