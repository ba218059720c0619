/*
 * Announces a hero level-up and lets the player reroll that level's stat gains for diamonds. SetUp
 * shows the level plus one, sets the hero's level-up image, plays the animation named after the
 * hero type, and resets the reroll count. A reroll takes the level's modifiers off the hero's
 * runtime stats, clears and regenerates the level's stats, reapplies them, and charges the cost
 * tied to the current attempt count. Close commits the level-up through CheckLevelUp(true) and
 * then reapplies the stats to the current hero.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.UI;

namespace TALNENIX.UI
{
  public class LevelUpNoticePopup : BasePopup
  {
    public HeroType HeroType;
    public int Level { get; private set; }

    public Text LevelText;
    public Image HeroIcon;
    public Dradaria.SpriteAnimators.ImageAnimator imageAnimator;

    public GameObject rerollButton;
    public RerollLevelupStatPriceConfig rerollPriceConfig;
    public LocalizeStringEvent rerollStringEvent;
    private int rerollAttemptCount = 0;

    public void SetUp(int level, HeroType heroType)
    {
      Level = level;
      // Level is shown one higher than the stored value, so a stored 0 is displayed as "1".
      LevelText.text = $"{level + 1}";
      HeroType = heroType;

      // set hero icon with level up result
      var statsData = PlayerManager.Instance.GetHeroStatsData(heroType);
      var heorSO = CharacterManager.Instance.GetHeroSO(heroType);
      var icon = heorSO.levelUpImage;

      HeroIcon.sprite = icon;

      D.Log($"Play {HeroType}");
      imageAnimator.Play(HeroType.ToString(), 0);

      // Resetting the count here means each new level-up starts again from the first reroll price.
      rerollAttemptCount = 0;
      RerollLevelupStatUI();
    }

    public override void Open()
    {
      base.Open();
    }

    public override void Close()
    {
      base.Close();

      // The level-up is applied only when the popup closes, after any rerolls have finished.
      var statsData = PlayerManager.Instance.GetHeroStatsData(HeroType);
      // this will change current level and expriences vlaue
      statsData.CheckLevelUp(true);

      CharacterManager.Instance.CurrentHero.Actor.ApplyHeroStatsLoot();
    }

    public void PressRerollButton()
    {
      int cost = rerollPriceConfig.GetCurrentRerollCost(rerollAttemptCount);
      
      // If the diamonds fall short, the press does nothing; the button is normally already hidden
      // by RerollLevelupStatUI.
      if (rerollPriceConfig.HasEnoughDiamondsForReroll(cost))
        RerollLevelupStat();
    }

    private void RerollLevelupStat()
    {
      var statsData = PlayerManager.Instance.GetHeroStatsData(HeroType);
      if (statsData == null)
      {
        D.Error($"HeroStatsData not found for {HeroType}");
        return;
      }

      var levelUpgradeStats = statsData.GetLevelStats(Level);
      if (levelUpgradeStats == null)
      {
        D.Error($"Reroll failed: Stats not found for level {Level}");
        return;
      }

      var heroActor = CharacterManager.Instance.CurrentHero.Actor;
      if (heroActor != null && heroActor.runtimeStats != null)
      {
        // Each stat's modifier is looked up by its id and removed from the matching runtime
        // record, so the old rolls do not stack with the new ones.
        foreach (var stat in levelUpgradeStats.Stats)
        {
          string modifierId = levelUpgradeStats.GetModifierId(stat.targetStatId);

          if (heroActor.runtimeStats.Records.TryGetValue(stat.targetStatId, out var record))
          {
            record.RemoveModifier(modifierId, stat.operation);
          }
        }
      }

      levelUpgradeStats.ClearStats();

      statsData.ResetLevelupStat(Level, heroActor.runtimeStats);

      heroActor.ApplyHeroStatsLoot();

      // The cost is taken using the attempt count from before the increment, which matches the
      // amount PressRerollButton checked.
      rerollPriceConfig.ConsumeCost(rerollPriceConfig.GetCurrentRerollCost(rerollAttemptCount));
      // Raising the count makes later cost lookups use the next attempt's price.
      rerollAttemptCount++;
      RerollLevelupStatUI();
    }

    private void RerollLevelupStatUI()
    {
      int cost = rerollPriceConfig.GetCurrentRerollCost(rerollAttemptCount);

      if (rerollButton)
      {
        // The button is shown only when the player can pay for the next reroll.
        rerollButton.SetActive(rerollPriceConfig.HasEnoughDiamondsForReroll(cost));
      }

      var actor = CharacterManager.Instance.CurrentHero.Actor;
      
      if (actor != null && actor.runtimeStats != null)
      {
        foreach (var record in actor.runtimeStats.Records.Values)
        {
          // An event is raised for every stat record so listeners can show the rerolled values.
          HeroStatEvent.Trigger(record);
        }
      }

      // The localized string's persistent variable "0" is set to the next reroll cost so the label
      // shows that price.
      if (rerollStringEvent != null && rerollStringEvent.StringReference.TryGetValue("0", out IVariable variable))
      {
        if (variable is IntVariable intVariable)
        {
          intVariable.Value = cost;
        }
      }
    }
  }
}
