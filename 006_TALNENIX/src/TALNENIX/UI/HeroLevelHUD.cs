using MoreMountains.Tools;

using Spine.Unity;
using UnityEngine;
using Dradaria;

using TALNENIX.Model;
using TALNENIX.Manager;
using TALNENIX.Common;

namespace TALNENIX.UI
{

    public class HeroLevelHUD : MonoBehaviour
    {
        [SerializeField] private HeroType heroType;

        public MMProgressBar progressBar;
        public TMPro.TMP_Text levelText;
        public GameObject maxTextObj;

        /// <summary>
        /// Draws once from current stats so the bar is correct before any stats event arrives.
        /// </summary>
        public void Init(HeroType heroType)
        {
            this.heroType = heroType;

            var heroStatsData = PlayerManager.Instance.GetHeroStatsData(heroType);

            UpdateHUD(new HeroStatsEventData(heroStatsData));
        }

        protected virtual void OnEnable()
        {
            // Listens only while enabled, so a disabled HUD misses updates until the next Init.
            HeroStatsEvent.Register(OnExpEvent);
        }

        protected virtual void OnDisable()
        {
            HeroStatsEvent.Unregister(OnExpEvent);
        }

        protected virtual void UpdateHUD(HeroStatsEventData data)
        {
            // Events for every hero arrive here; only the configured hero is drawn.
            if (heroType != data.HeroType) return;

            var heroStatsData = PlayerManager.Instance.GetHeroStatsData(heroType);
            // CurrentLevel is zero based, so the max check compares it directly, while the label
            // adds one; level 0 shows "Lv. 1".
            var isMaxLevel = data.CurrentLevel >= heroStatsData.Config.MaxLevel;


            if (progressBar)
            {
                progressBar.SetBar01(data.Progress);
            }

            if (levelText != null)
            {
                levelText.text = $"Lv. {data.CurrentLevel + 1}";
            }

            if (maxTextObj != null)
            {
                maxTextObj.SetActive(isMaxLevel);
            }
        }

        protected virtual void OnExpEvent(HeroStatsEventType eventType, HeroStatsEventData data)
        {
            UpdateHUD(data);
        }
    }
}
