/*
 * Equipment-enhance page: a set of inventory tabs plus an EquipmentEnhanceSubPage. Awake indexes
 * the child tab buttons by tab type. OnShow subscribes to each tab's selection, refreshes the
 * tab's new-item marks, and selects the remembered tab or a fallback. Selecting a tab, by click,
 * by SetCurrentTab or by left/right input, records the type, sets the localized title, and reshows
 * the subpage for that type. OnClose hides the subpage and removes the subscriptions.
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
    public class EquipmentEnhancePage : BasePage
    {
        [SerializeField]
        private TMP_Text titleText;
        
        [SerializeField]
        private EquipmentEnhanceSubPage subPage;
        
        [SerializeField]
        private InventoryTabType currentTab;

        /// <summary>
        /// Filled once in Awake from all child tabs, inactive ones included. Two tabs with the same
        /// Type make ToDictionary throw.
        /// </summary>
        private Dictionary<InventoryTabType, EquipmentMenuTabButton> tabButtons;
        /// <summary>
        /// Throws if currentTab has no matching tab in the dictionary.
        /// </summary>
        public EquipmentMenuTabButton CurrentTab => tabButtons[currentTab];
        public override PageType Type => PageType.EquipmentEnhancePage;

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

                slot.UpdateNewMark(Type);
                
                // Paired with the removal in OnClose. Because BasePage only runs OnShow and
                // OnClose once per open and close, a tab never carries two subscriptions.
                slot.OnSelectAction += OnSelectTab;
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
            
            // When the key is missing, FirstOrDefault returns a default pair with a null Value,
            // which leads to the first tab in dictionary order.
            var validTab = tabButtons.FirstOrDefault(tab => tab.Key == currentTab);
            
            if (validTab.Value != null)
            {
                return validTab.Value;
            }
            
            return tabButtons.Values.First();
        }
        
        public void SetCurrentTab(InventoryTabType tabType)
        {
            // The type is recorded even if no tab exists for it. The subpage is then left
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
            // Any value above −0.1 moves right, including 0. Only values at or below −0.1 move
            // left.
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
            // Tabs are cycled in dictionary enumeration order.
            var tabList = tabButtons.Values.ToList();
            
            int currentIndex = tabList.FindIndex(tab => tab.Type == currentTab);
            // Wraps around. With 4 tabs and the current tab at index 3, the next index is 0. If
            // currentTab is not in the list, FindIndex gives −1 and the next index is 0.
            int nextIndex = (currentIndex + 1) % tabList.Count;

            // FoodMixedMaterial tabs are skipped. If the search wraps back to the current tab,
            // that tab is selected again.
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
            // Adding Count keeps the index non-negative: with 4 tabs, index 0 goes to 3. A missing
            // current tab (−1) goes to index 2.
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

            // The type is set before the Hide/Show cycle, so the subpage is reshown after its type
            // has changed.
            subPage.SelectType(currentTab);
            subPage.Hide();
            subPage.Show();
        }
    }
}
