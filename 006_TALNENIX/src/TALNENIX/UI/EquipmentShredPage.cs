/*
 * Shows the equipment-shred view with its tabs. Tab buttons are found among the child objects and
 * keyed by InventoryTabType. Opening the page shows the sub page, refreshes each tab's new mark,
 * attaches OnSelectTab to the tabs and selects the stored tab or a fallback. Closing hides the sub
 * page and detaches the handlers. Every route to a new tab ends in OnSelectTab: a button,
 * SetCurrentTab and the left/right input all lead there. OnSelectTab stores the type, updates the
 * title and refreshes the sub page.
 */
using System;
using System.Linq;
using TALNENIX.Common;
using Dradaria;
using UnityEngine;
using UnityEngine.InputSystem;

namespace TALNENIX.UI
{
    public class EquipmentShredPage : BasePage
    {
        [Header("Components")] [SerializeField]
        private TMPro.TMP_Text titleText;

        [SerializeField] private EquipmentShredSubPage subPage;

        [Header("Tab")] [SerializeField]
        private InventoryTabType currentTab;

        /// <summary>
        /// Built once in Awake from every child tab button, inactive ones included. Two buttons
        /// with the same Type make ToDictionary throw, so each tab type may appear only once.
        /// </summary>
        private System.Collections.Generic.Dictionary<InventoryTabType, EquipmentMenuTabButton> tabButtons;

        public override PageType Type => PageType.EquipmentShredPage;

        public EquipmentMenuTabButton CurrentTab => tabButtons[currentTab];

        private void Awake()
        {
            tabButtons = GetComponentsInChildren<EquipmentMenuTabButton>(true)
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

                tab.UpdateNewMark(this.Type);

                // Handlers are attached before the initial Select below, so any OnSelectAction
                // that call raises already reaches OnSelectTab.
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

        private EquipmentMenuTabButton GetValidCurrentTab()
        {
            if (tabButtons == null || tabButtons.Count == 0)
            {
                return null;
            }

            // When no key matches, FirstOrDefault yields a default pair whose Value is null. The
            // search then falls through to the first button the dictionary yields.
            var matchingTab = tabButtons.FirstOrDefault(tab => tab.Key == currentTab);
            if (matchingTab.Value != null)
            {
                return matchingTab.Value;
            }

            return tabButtons.Values.First();
        }

        public void SetCurrentTab(InventoryTabType tabType)
        {
            // The type is stored even when no button exists for it. Nothing is selected now, and
            // the next OnShow falls back through GetValidCurrentTab.
            currentTab = tabType;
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
            var currentIndex = tabButtonList.FindIndex(tab => tab.Type == currentTab);
            // The index wraps around: with three tabs and the current one at index 2, the next
            // index is (2 + 1) % 3 = 0. Tabs typed None are skipped, and the walk stops if it
            // comes back to the current index.
            var nextIndex = (currentIndex + 1) % tabButtonList.Count;
            while (tabButtonList[nextIndex].Type is InventoryTabType.None)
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
            var currentIndex = tabButtonList.FindIndex(tab => tab.Type == currentTab);
            // Count is added before the modulo to keep the index non-negative: with three tabs at
            // index 0, (0 - 1 + 3) % 3 = 2.
            var previousIndex = (currentIndex - 1 + tabButtonList.Count) % tabButtonList.Count;
            while (tabButtonList[previousIndex].Type is InventoryTabType.None)
            {
                previousIndex = (previousIndex - 1 + tabButtonList.Count) % tabButtonList.Count;
                if (previousIndex == currentIndex)
                {
                    break;
                }
            }

            tabButtonList[previousIndex].Select();
        }

        public void OnSelectTab(MenuTabButton<InventoryTabType> tab)
        {
            currentTab = tab.Type;

            // update title
            if (titleText != null && (object)tab is EquipmentMenuTabButton shopTabButton)
            {
                titleText.text = shopTabButton.Title.GetLocalizedString();
            }

            // Hide and then Show cycle the sub page after its type is set, so its show path runs
            // again with the new type.
            subPage.SelectType(currentTab);
            subPage.Hide();
            subPage.Show();
        }
    }
}
