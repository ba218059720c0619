/*
 * Shows one hero stat, chosen by statType, as text, and optionally its gain from a level. The stat
 * type maps to a constant definition id. The current record is read from HeroManager's hero on
 * enable, and later records arrive through HeroStatEvent. The handler is registered in Awake and
 * removed in OnDestroy, so it keeps running while the object is disabled. Records with a different
 * definition id are ignored. When upgradeStatText is set, the level's modifier id is passed to
 * stat.GetValue, and the level's own stat amount is shown as "+n", or as "-" or "MAX".
 */
using System;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using TALNENIX.UI;
using MoreMountains.Tools;
using R3;
using TMPro;
using UnityEngine;


namespace TALNENIX.UI
{
    public class HeroStatHUD : MonoBehaviour
    {
        public TMP_Text text;
        public StatTypes statType;
        public HeroActor hero;
        public TMP_Text upgradeStatText;

        /// <summary>
        /// Cache behind DefinitionId. Later steps of UpdateHUD read this field directly, so they
        /// rely on DefinitionId having been read first.
        /// </summary>
        private string _definitionId;

        /// <summary>
        /// Computed once through ??= and then reused, so changing statType after the first read has
        /// no effect on the cached id.
        /// </summary>
        private string DefinitionId
        {
            get
            {
                return _definitionId ??= GetDefinitionIdByStatType(statType);
            }
        }

        private void Awake()
        {
            // Registered in Awake and removed only in OnDestroy, so stat events are handled even
            // while the object is inactive.
            HeroStatEvent.Register(OnHeroStatEvent);
        }

        private void OnEnable()
        {
            // The hero is fetched again on every enable. Without a HeroManager instance, hero
            // becomes null and nothing is drawn here.
            hero = MMSingleton<HeroManager>.Instance?.Hero;

            if (hero != null && hero.HeroData != null && hero.runtimeStats != null)
            {
                // Computed directly rather than through DefinitionId, so this path does not fill
                // the cache.
                var defId = GetDefinitionIdByStatType(statType);

                if (hero.runtimeStats.Records.TryGetValue(defId, out var stat))
                {
                    UpdateHUD(stat);
                }
            }
        }

        /// <summary>
        /// Each handled StatTypes value maps to one constant definition id. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetDefinitionIdByStatType(StatTypes statType)
        {
            string defId;
            switch (statType)
            {
                case StatTypes.Health:
                    defId = Constant.HeroStat.HEALTH_DEF_ID;
                    break;
                case StatTypes.Armour:
                    defId = Constant.HeroStat.ARMOUR_DEF_ID;
                    break;
                case StatTypes.AttackPower:
                    defId = Constant.HeroStat.ATTACK_POWER_DEF_ID;
                    break;
                case StatTypes.CriticalRate:
                    defId = Constant.HeroStat.CRITICAL_RATE_DEF_ID;
                    break;
                case StatTypes.CriticalMultiplier:
                    defId = Constant.HeroStat.CRITICAL_MULTIPLIER_DEF_ID;
                    break;
                case StatTypes.AbilityHaste:
                    defId = Constant.HeroStat.ABILITY_HASTE_DEF_ID;
                    break;
                case StatTypes.MovementSpeed:
                    defId = Constant.HeroStat.MOVEMENT_SPEED_DEF_ID;
                    break;
                case StatTypes.HealthRecoveryRateBonus:
                    defId = Constant.HeroStat.HEALTH_RECOVERY_RATE_BONUS_DEF_ID;
                    break;
                case StatTypes.DropRate:
                    defId = Constant.HeroStat.DROP_RATE_BONUS_DEF_ID;
                    break;
                case StatTypes.MagneticDistance:
                    defId = Constant.HeroStat.MAGNETIC_DISTANCE_DEF_ID;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(statType), statType, null);
            }

            return defId;
        }

        protected virtual void UpdateHUD(StatRecord stat)
        {
            // Records for every stat reach this method, so the id comparison filters them. Reading
            // DefinitionId here also fills _definitionId before its later direct uses.
            if (!text
                || stat.Definition.Id != DefinitionId
            )
            {
                return;
            }

            var value = stat.GetValue();
            var formattedValue = FormatStatValue(value, DefinitionId);
            text.text = formattedValue;

            if (upgradeStatText && hero != null && hero.HeroData != null)
            {
                var heroStats = MMPersistentSingleton<PlayerManager>.Instance?.GetHeroStatsData(hero.HeroData.type);

                if (heroStats != null)
                {
                    var currentLevel = heroStats.CurrentLevel;
                    // When a LevelUpNoticePopup is the top popup, its Level replaces the stored
                    // current level. This makes the preview follow the level the popup is showing.
                    if (MMSingleton<PopupManager>.Instance != null
                        && PopupManager.TopPopup != null)
                    {
                        if (PopupManager.TopPopup is LevelUpNoticePopup noticePopup)
                        {
                            currentLevel = noticePopup.Level;
                        }
                    }
            
                    var levelStats = heroStats.GetLevelStats(currentLevel);
                
                    if (levelStats != null)
                    {
                        var mid = levelStats.GetModifierId(_definitionId);
                        var valueIfUpgrade = stat.GetValue(null, new[] { mid });
                        // diff is the level's own amount for this stat, not a difference between
                        // two totals. Example: a diff of 5 on Health shows "+5", and the main text
                        // switches to valueIfUpgrade.
                        var diff = levelStats.GetStatValue(stat.Definition.Id);

                        if (diff > 0)
                        {
                            upgradeStatText.text = "+" + FormatStatValue(diff, _definitionId);
                            text.text = FormatStatValue(valueIfUpgrade, _definitionId);
                        }
                        else
                        {
                            // Without a positive amount the marker reads "-". The exception is a
                            // stat that has a maximum which valueIfUpgrade has reached: the marker
                            // then reads MAX and the main text shows valueIfUpgrade.
                            upgradeStatText.text = "-";

                            if (stat.Definition.HasMaxValue
                                && valueIfUpgrade >= stat.Definition.MaxValue
                            )
                            {
                                text.text = FormatStatValue(valueIfUpgrade, _definitionId);
                                upgradeStatText.text = "MAX";
                            }
                        }

                        
                    }
                }
            }
         }

        /// <summary>
        /// Integer stats print whole values without a fraction, so 150 gives "150", and keep one
        /// decimal otherwise, so 12.5 gives "12.5". Percentage stats use P2, so 0.05 gives about
        /// "5.00%" depending on culture. All other ids use the default float ToString.
        /// </summary>
        private string FormatStatValue(float value, string defId)
        {
            if (IsIntegerStat(defId))
            {
                if (value % 1 != 0)
                {
                    return value.ToString("F1");
                }

                return String.Format("{0}", (int)value);
            }
            
            if (IsPercentageStat(defId))
                return String.Format("{0:P2}", value);

            return value.ToString();
        }

        private bool IsIntegerStat(string defId)
        {
            return defId == Constant.HeroStat.HEALTH_DEF_ID 
                   || defId == Constant.HeroStat.MOVEMENT_SPEED_DEF_ID 
                   || defId == Constant.HeroStat.ARMOUR_DEF_ID 
                   || defId == Constant.HeroStat.ATTACK_POWER_DEF_ID
                   || defId == Constant.HeroStat.ABILITY_HASTE_DEF_ID
                   || defId == Constant.HeroStat.MAGNETIC_DISTANCE_DEF_ID;
        }

        /// <summary>
        /// CriticalMultiplier is formatted as a percentage as well, so a multiplier of 1.5 reads as
        /// 150.00%.
        /// </summary>
        private bool IsPercentageStat(string defId)
        {
            return defId == Constant.HeroStat.CRITICAL_RATE_DEF_ID 
                   || defId == Constant.HeroStat.CRITICAL_MULTIPLIER_DEF_ID
                   || defId == Constant.HeroStat.DROP_RATE_BONUS_DEF_ID
                   || defId == Constant.HeroStat.HEALTH_RECOVERY_RATE_BONUS_DEF_ID;
        }

        protected virtual void OnHeroStatEvent(StatRecord runtimeStat)
        {
            UpdateHUD(runtimeStat);
        }

        protected virtual void OnDestroy()
        {
            HeroStatEvent.Unregister(OnHeroStatEvent);
        }
    }
}
