/*
 * Ties the first player, when it is a HeroActor, to the level-up skill popup and an EXP progress
 * bar. While enabled it listens for hero events, and a HeroReady event empties the bar and hides
 * the max text. OnHeroEXPAdded fills the bar in proportion to EXP progress. It fills the bar fully
 * and shows the max text instead when the hero is at max level or no skill candidates remain.
 * OnHeroLevelUp empties the bar and queues a NewSkillPopup, unless the hero is past max level, is
 * dead, or is in a dungeon that is not playing.
 */
using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using TALNENIX.World;
using Dradaria;
using Dradaria.Extensions;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.Manager
{
    using Config = TALNENIX.Common.Constant.Config;

    public class HeroManager : MMSingleton<HeroManager>
    {
        public Image progressBar;
        public GameObject maxTextObj;

        protected HeroSkillHandler _heroSkillHandler;
        /// <summary>
        /// Not cached: every read asks the loot manager for candidates again. It is true for an
        /// empty result and for one whose every slot is null.
        /// </summary>
        private bool _hasNoSkillCandidates
        {
            get
            {
                var candidates = HeroSkillLootManager.Instance.GetSkills(Hero, Config.SKILL_DEFAULT_NUM_OF_CANDIDATES,
                    Config.SKILL_MAX_EQUIP_COUNT);
                return candidates.Count == 0 || candidates.All(s => s == null);
            }
        }

        /// <summary>
        /// Resolved again on every access from LevelManager's first player. It is null when there
        /// are no players or when the first player is not a HeroActor.
        /// </summary>
        public HeroActor Hero
        {
            get
            {
                if (LevelManager.Instance.Players != null && LevelManager.Instance.Players.Count > 0)
                {
                    if (LevelManager.Instance.Players[0].TryCast<HeroActor>(out var hero))
                    {
                        return hero;
                    }
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Filled lazily on the first read, so Hero must be non-null at that point. After that the
        /// handler is kept and not looked up again while it is non-null.
        /// </summary>
        public HeroSkillHandler HeroSkillHandler
        {
            get
            {
                if (_heroSkillHandler == null)
                {
                    _heroSkillHandler = Hero.FindAbility<HeroSkillHandler>();
                }

                return _heroSkillHandler;
            }
        }

        /// <summary>
        /// The Unity bool check skips both null and destroyed heroes, so these calls are no-ops
        /// when no hero exists.
        /// </summary>
        public virtual void PauseControl()
        {
            if (Hero)
            {
                Hero.Freeze();
            }
        }

        public virtual void ResumeControl()
        {
            if (Hero)
            {
                Hero.UnFreeze();
            }
        }

        protected virtual void OnHeroEvent(HeroEventTypes eventType, HeroActor hero)
        {
            if (eventType == HeroEventTypes.HeroReady)
            {
                OnHeroReady();
            }
        }

        /// <summary>
        /// Only the bar is null-checked, so maxTextObj must be assigned whenever progressBar is.
        /// </summary>
        protected virtual void OnHeroReady()
        {
            if (progressBar != null)
            {
                progressBar.fillAmount = 0;
                maxTextObj.SetActive(false);
            }
        }

        public virtual void OnHeroLevelUp()
        {
            // The check is one level looser than the check in OnHeroEXPAdded. With MaxLevel 10,
            // reaching level 10 still opens a popup (9 >= 10 is false), and only level 11 or
            // higher stops here.
            if (Hero.runtimeExp.currentLevel - 1 >= Hero.runtimeExp.MaxLevel)
            {
                D.Log($"Hero has reached max level {Hero.runtimeExp.currentLevel}/{Hero.runtimeExp.MaxLevel}. No more skill popups.");
                return;
            }

            if (progressBar != null)
            {
                progressBar.fillAmount = 0;
            }

            OpenNewSkillPopup();
        }

        /// <summary>
        /// Only ever switches the bar to full. It does nothing when candidates exist, so the bar
        /// keeps its current fill.
        /// </summary>
        public void UpdateProgressBarFillAmount()
        {
            if (progressBar != null && _hasNoSkillCandidates)
            {
                progressBar.fillAmount = 1;
                maxTextObj.SetActive(true);
            }
        }

        public virtual void OpenNewSkillPopup()
        {
            // Only strictly negative health blocks the popup, so a hero at exactly 0 health still
            // gets one.
            if (Hero.CharacterHealth.CurrentHealth < 0f)
            {
                return;
            }

            if (SceneNavigator.Instance.IsDungeon && !DungeonManager.Instance.IsPlaying)
            {
                return;
            }

            // SetUp runs before queuing, so the popup holds the candidate count and free reroll
            // count by the time the queue shows it.
            var popup = (NewSkillPopup)PopupManager.GetPopup(PopupType.NewSkillPopup);
            popup.SetUp(Config.SKILL_DEFAULT_NUM_OF_CANDIDATES, Config.SKILL_FREE_REROLL_COUNT, true);
            PopupManager.QueuingPopup(PopupType.NewSkillPopup);
        }

        public virtual void OnHeroEXPAdded(HeroRuntimeExp runtimeExp)
        {
            if (progressBar == null)
                return;

            // Max level is checked before candidates, so a max-level hero never triggers the
            // candidate query.
            int maxLevel = runtimeExp.MaxLevel;

            // 레벨이 최대치 도달했으면 바 꽉 채우기
            if (runtimeExp.currentLevel >= maxLevel)
            {
                progressBar.fillAmount = 1;
                maxTextObj.SetActive(true);
                return;
            }

            // 스킬 후보가 없으면 바 끝까지 채우기
            if (_hasNoSkillCandidates)
            {
                progressBar.fillAmount = 1;
                maxTextObj.SetActive(true);
                return;
            }

            // 일반 진행도
            progressBar.fillAmount = runtimeExp.Progress;
            maxTextObj.SetActive(false);
        }

        /// <summary>
        /// Registration is paired with OnDisable, so a disabled manager receives no hero events.
        /// </summary>
        protected virtual void OnEnable()
        {
            HeroEvent.Register(OnHeroEvent);
        }


        protected virtual void OnDisable()
        {
            HeroEvent.Unregister(OnHeroEvent);
        }
    }
}
