/*
 * Shows one leaderboard row: rank, percentage, hero icon, player name and a time score. The same
 * row also has an alternating background. SetUp either fills every present widget from a
 * LeaderboardEntry or, for null, blanks them all and hides the icon and backgrounds. Each
 * serialized widget is optional and is skipped when unassigned. The hero icon is looked up in
 * CharacterManager's hero dictionary.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.Tools;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class LeaderboardRankingInfo : MonoBehaviour
    {
        public TextMeshProUGUI RankText { get => rankText; }
        public TextMeshProUGUI PercentageText { get => percentageText; }
        public Image HeroIcon { get => heroIcon; }
        public TextMeshProUGUI NameText { get => nameText; }
        public TextMeshProUGUI ScoreText { get => scoreText; }

        public LeaderboardEntry Data
        {
            get
            {
                // An inactive row reports no entry, though the last one passed to SetUp is still
                // held.
                if (!gameObject.activeSelf)
                {
                    return null;
                }
                return data;
            }
        }

        [SerializeField]
        private List<GameObject> rankBGList;
        [SerializeField]
        private TextMeshProUGUI rankText;
        [SerializeField]
        private TextMeshProUGUI percentageText;
        [SerializeField]
        private Image heroIcon;
        [SerializeField]
        private TextMeshProUGUI nameText;
        [SerializeField]
        private TextMeshProUGUI scoreText;

        protected LeaderboardEntry data;

        public virtual void SetUp(LeaderboardEntry data)
        {
            this.data = data;
            
            // A null entry clears all texts and hides the hero icon and every rank background, so
            // an unused row shows nothing.
            if (this.data == null)
            {
                if (rankText)
                {
                    rankText.text = "";
                }
                
                if (nameText)
                {
                    nameText.text = "";
                }
                
                if (scoreText)
                {
                    scoreText.text = "";
                }

                if (heroIcon)
                {
                    heroIcon.gameObject.SetActive(false);
                }
                
                if (percentageText)
                {
                    percentageText.text = "";
                }

                if(rankBGList != null)
                {
                    foreach (var item in rankBGList)
                    {
                        if(item != null)
                        {
                            item.SetActive(false);
                        }
                    }
                }
                return;
            }
            // Update rank text
            if (rankText)
            {
                rankText.text = data.Rank.ToString();
            }
            // Update hero icon
            if (heroIcon)
            {
                var heroSprite = GetHeroIcon(data.HeroType);
                // The icon is shown only when a sprite was found; otherwise it is hidden rather
                // than left with the previous hero's sprite.
                if (heroSprite != null)
                {
                    heroIcon.gameObject.SetActive(true);
                    heroIcon.sprite = heroSprite;
                    heroIcon.SetNativeSize();
                }
                else
                {
                    heroIcon.gameObject.SetActive(false);
                }
            }
            // Update percentage text
            if (percentageText)
            {
                // The P0 format multiplies by 100 and rounds to a whole percent using the current
                // culture, so 0.256 displays as roughly 26 percent in parentheses.
                percentageText.text = $"({data.Percentage:P0})";
            }

            // Update name text
            if (nameText)
            {
                nameText.text = data.UserName;
            }
            
            // Update score text with time formatting
            if (scoreText)
            {
                // Convert score (milliseconds) to timespan and format as hh:mm:ss
                var milliseconds = data.Score / 1000;
                // The score is divided by 1000 and treated as seconds. For example, 90000 gives 90
                // seconds, which displays as 00:01:30.
                var timeSpan = TimeSpan.FromSeconds(milliseconds);
                scoreText.text = timeSpan.ToString(@"hh\:mm\:ss");
            }

            // Even ranks show background 0 and odd ranks show background 1. For example, rank 3
            // gives 3 % 2 = 1, which selects the second background. With fewer than two
            // backgrounds, none are changed.
            if(rankBGList != null && rankBGList.Count >= 2)
            {
                // Update rank background
                if (data.Rank % 2 == 0)
                {
                    rankBGList[0].SetActive(true);
                    rankBGList[1].SetActive(false);
                }
                else
                {
                    rankBGList[0].SetActive(false);
                    rankBGList[1].SetActive(true);
                }
            }
        }

        /// <summary>
        /// Get hero icon from CharacterManager based on hero type
        /// </summary>
        /// <param name="heroType">Hero type to get icon for</param>
        /// <returns>Hero icon sprite</returns>
        private Sprite GetHeroIcon(Common.HeroType heroType)
        {
            try
            {
                var characterManager = MMSingleton<CharacterManager>.Instance;
                // A missing manager, a missing dictionary or an unknown hero type all lead to
                // null, which SetUp turns into a hidden icon.
                if (characterManager?.HeroDict != null && characterManager.HeroDict.ContainsKey(heroType))
                {
                    return characterManager.HeroDict[heroType].smallIcon;
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, so the row still renders without an icon.
                Dradaria.D.LogError($"Failed to get hero icon for {heroType}: {e.Message}");
            }
            return null;
        }
    }
}
