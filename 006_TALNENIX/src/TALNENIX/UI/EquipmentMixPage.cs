/*
 * Equipment-mix page: a set of inventory tabs plus an EquipmentMixSubPage. Awake indexes the child
 * tab buttons by tab type. OnShow subscribes to each tab's selection, refreshes the tab's new-item
 * marks, and selects the remembered tab or a fallback. Any tab selection records the type, sets
 * the localized title, and reshows the subpage for that type. OnClose hides the subpage and
 * removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

namespace TALNENIX.UI
{
    public class EquipmentMixPage : BasePage
    {
        [SerializeField]
        private TMP_Text titleText;
        
        [SerializeField]
        private EquipmentMixSubPage subPage;
        
        [SerializeField]
        private InventoryTabType currentTab;

        /// <summary>
        /// Built once in Awake from every child tab, inactive ones included. A duplicate tab Type
        /// makes ToDictionary throw.
        /// </summary>
        private Dictionary<InventoryTabType, EquipmentMenuTabButton> tabButtons;
        /// <summary>
        /// Throws if no tab is registered for currentTab.
        /// </summary>
        public EquipmentMenuTabButton CurrentTab => tabButtons[currentTab];
        public override PageType Type => PageType.EquipmentMixPage;

        private void Awake()
        {
            tabButtons = GetComponentsInChildren<EquipmentMenuTabButton>(true).ToDictionary(tab => tab.Type, tab => tab);
        }

        protected override void OnShow()
        {
            base.OnShow();
            subPage.Show();

            foreach (var kvp in tabButtons)
            {
                var slot = kvp.Value;
                if (slot == null) continue;

                // Added on every show and removed in OnClose. BasePage's open-flag guard keeps
                // these calls in pairs.
                slot.OnSelectAction += OnSelectTab;
                
                slot.UpdateNewMark(Type);
            }
            
            var validTab = GetValidCurrentTab();
            if (validTab != null)
            {
                validTab.Select();
            }
        }

        protected override void OnClose()
        {
            base.OnClose();
            subPage.Hide();
            
            foreach (var kvp in tabButtons)
            {
                kvp.Value.OnSelectAction -= OnSelectTab;
            }
        }
        
        private EquipmentMenuTabButton GetValidCurrentTab()
        {
            if (tabButtons == null || tabButtons.Count == 0)
            {
                return null;
            }
            
            // A missing key yields a default pair whose Value is null. In that case the first tab
            // in dictionary order is returned.
            var validTab = tabButtons.FirstOrDefault(tab => tab.Key == currentTab);
            
            if (validTab.Value != null)
            {
                return validTab.Value;
            }
            
            return tabButtons.Values.First();
        }

        public void SetCurrentTab(InventoryTabType tabType)
        {
            // The stored type changes even when no tab matches it, and the subpage is then left
            // unchanged.
            currentTab = tabType;
            if (tabButtons.TryGetValue(tabType, out var tab))
            {
                OnSelectTab(tab);
            }
        }

        public void OnTabButtonClick(InputAction.CallbackContext context)
        {
            var value = context.ReadValue<float>();
            Dradaria.D.Log($"OnTabButtonClick: {value}");
            // Values above −0.1, zero included, go right. Values at or below −0.1 go left.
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
            Dradaria.D.Log($"OnRightTabButtonClick");
            var tabList = tabButtons.Values.ToList();

            int currentIndex = tabList.FindIndex(tab => tab.Type == currentTab);
            // Wraps with modulo. For example, index 3 of 4 goes to 0. An unknown current tab (−1)
            // also starts at 0.
            int nextIndex = (currentIndex + 1) % tabList.Count;

            // Steps over FoodMixedMaterial tabs. If the search returns to the current index, that
            // tab is selected again.
            while (tabList[nextIndex].Type == InventoryTabType.FoodMixedMaterial)
            {
                nextIndex = (nextIndex + 1) % tabList.Count;
                if (nextIndex == currentIndex)
                    break;
            }

            tabList[nextIndex].Select();
        }

        public void OnLeftTabButtonClick()
        {
            Dradaria.D.Log($"OnLeftTabButtonClick");
            var tabList = tabButtons.Values.ToList();

            int currentIndex = tabList.FindIndex(tab => tab.Type == currentTab);
            // Count is added before the modulo so the index never goes negative. Index 0 of 4
            // becomes 3, and −1 becomes 2.
            int prevIndex = (currentIndex - 1 + tabList.Count) % tabList.Count;

            while (tabList[prevIndex].Type == InventoryTabType.FoodMixedMaterial)
            {
                prevIndex = (prevIndex - 1 + tabList.Count) % tabList.Count;
                if (prevIndex == currentIndex)
                    break;
            }

            tabList[prevIndex].Select();
        }
        
        public void OnSelectTab(MenuTabButton<InventoryTabType> tab)
        {
            currentTab = tab.Type;
            
            if (titleText != null && tab is EquipmentMenuTabButton equipmentTab)
            {
                titleText.text = equipmentTab.Title.GetLocalizedString();
            }

            // The new type is applied first, and then the subpage is hidden and shown again.
            subPage.SelectType(currentTab);
            subPage.Hide();
            subPage.Show();
        }
    }
}
