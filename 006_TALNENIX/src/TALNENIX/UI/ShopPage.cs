/*
 * Shows the shop view with its tabs. Tab buttons found among the children are keyed by
 * GameShopMenuType, and the shop sub page is shown, refreshed and hidden as the page and its tabs
 * change. Opening attaches OnSelectTab to each tab and selects the stored tab or the first one,
 * and closing detaches the handlers. A button, SetCurrentTab and the left/right input all lead to
 * OnSelectTab, which stores the type, updates the title and refreshes the sub page.
 */
using System;
using System.Linq;
using TALNENIX.Common;
using Dradaria;
using UnityEngine;
using UnityEngine.InputSystem;

namespace TALNENIX.UI
{
    public class ShopPage : BasePage
    {
        [Header("Components")] [SerializeField]
        private ShopSubPage subPage;

        [SerializeField] private TMPro.TMP_Text titleText;

        [Header("Tab")] [SerializeField]
        private GameShopMenuType currentType;

        /// <summary>
        /// Filled once in Awake, inactive children included. Duplicate Type values make
        /// ToDictionary throw.
        /// </summary>
        private System.Collections.Generic.Dictionary<GameShopMenuType, GameShopMenuTabButton> tabButtons;

        public override PageType Type => PageType.ShopPage;

        private void Awake()
        {
            tabButtons = GetComponentsInChildren<GameShopMenuTabButton>(true)
                .ToDictionary(tab => tab.Type, tab => tab);
        }

        protected override void OnShow()
        {
            base.OnShow();

            subPage.Show();

            foreach (var (_, tab) in tabButtons)
            {
                if (tab == null)
                    continue;

                // Attaching before the Select call below lets any OnSelectAction it raises reach
                // OnSelectTab.
                tab.OnSelectAction += OnSelectTab;
            }

            var currentTab = GetValidCurrentTab();
            if (currentTab != null)
            {
                currentTab.Select();
            }
        }

        protected override void OnClose()
        {
            base.OnClose();

            subPage.Hide();

            foreach (var (_, tab) in tabButtons)
            {
                tab.OnSelectAction -= OnSelectTab;
            }
        }

        private GameShopMenuTabButton GetValidCurrentTab()
        {
            if (tabButtons == null || tabButtons.Count == 0)
            {
                return null;
            }

            // When no key matches, FirstOrDefault gives a pair whose Value is null, so the first
            // button the dictionary yields is used instead.
            var matchingTab = tabButtons.FirstOrDefault(tab => tab.Key == currentType);
            if (matchingTab.Value != null)
            {
                return matchingTab.Value;
            }

            return tabButtons.Values.First();
        }

        public void SetCurrentTab(GameShopMenuType tabType)
        {
            // The type is stored even if no button matches. In that case nothing is selected now,
            // and the next OnShow falls back to the first tab.
            currentType = tabType;
            if (tabButtons.TryGetValue(tabType, out var tabButton))
            {
                OnSelectTab(tabButton);
            }
        }

        public void OnTabButtonClick(InputAction.CallbackContext context)
        {
            var value = context.ReadValue<float>();
            D.Log($"OnTabButtonClick: {value}");
            // Any value above -0.1, zero included, steps right; only -0.1 or less steps left.
            if (value > -0.1f)
            {
                OnRightTabButtonClick();
            }
            else
            {
                OnLeftTabButtonClick();
            }
        }

        public void OnRightTabButtonClick()
        {
            D.Log("OnRightTabButtonClick");

            var tabButtonList = tabButtons.Values.ToList();
            var currentIndex = tabButtonList.FindIndex(tab => tab.Type == currentType);
            // With four tabs and the current one last, (3 + 1) % 4 = 0 wraps to the first tab.
            // Tabs typed None are skipped until the walk returns to the current index.
            var nextIndex = (currentIndex + 1) % tabButtonList.Count;
            while (tabButtonList[nextIndex].Type is GameShopMenuType.None)
            {
                nextIndex = (nextIndex + 1) % tabButtonList.Count;
                if (nextIndex == currentIndex)
                {
                    break;
                }
            }

            tabButtonList[nextIndex].Select();
        }

        public void OnLeftTabButtonClick()
        {
            D.Log("OnLeftTabButtonClick");

            var tabButtonList = tabButtons.Values.ToList();
            var currentIndex = tabButtonList.FindIndex(tab => tab.Type == currentType);
            // Count is added before the modulo, so stepping left from index 0 of four tabs gives
            // (0 - 1 + 4) % 4 = 3 instead of a negative index.
            var previousIndex = (currentIndex - 1 + tabButtonList.Count) % tabButtonList.Count;
            while (tabButtonList[previousIndex].Type is GameShopMenuType.None)
            {
                previousIndex = (previousIndex - 1 + tabButtonList.Count) % tabButtonList.Count;
                if (previousIndex == currentIndex)
                {
                    break;
                }
            }

            tabButtonList[previousIndex].Select();
        }

        public void OnSelectTab(MenuTabButton<GameShopMenuType> tab)
        {
            currentType = tab.Type;

            // update title
            if (titleText != null && (object)tab is GameShopMenuTabButton shopTabButton)
            {
                titleText.text = shopTabButton.Title.GetLocalizedString();
            }

            // Hide and then Show cycle the sub page after the new type is set, so its show path
            // runs again for that type.
            subPage.SelectType(currentType);
            subPage.Hide();
            subPage.Show();
        }
    }
}
