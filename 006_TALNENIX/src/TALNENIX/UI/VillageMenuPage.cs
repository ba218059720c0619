/*
 * Runs the village menu's tab bar and the NEW badges on its tabs. Awake maps every child tab
 * button, inactive ones included, by its tab type. OnShow subscribes OnSelectTab to the buttons
 * that have a handler and selects a starting tab, and OnClose removes those subscriptions.
 * Selecting a tab records it as current, hides every other handled tab's content and shows its
 * own. While the page is enabled it listens to static events from the new-item manager and the
 * skill and character sub-pages, and refreshes the matching badge from the runtime inventory or
 * from local save data.
 */
#nullable disable
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria;
using Dradaria;
using MoreMountains.Tools;
using MyBox;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

namespace TALNENIX.UI
{
    public class VillageMenuPage : BasePage
    {
        public override PageType Type => PageType.VillageMenuPage;

        /// <summary>
        /// Serialized, so the inspector value is the first tab that GetValidCurrentTab tries.
        /// </summary>
        [SerializeField] private VillageMenuTabType         currentTab;
        private                  VillageMenuTabType         previousTab;
        private                  Dictionary<VillageMenuTabType, VilageMenuTabButton> tabButtons;

        [Header("NEW 아이콘")] [SerializeField] private GameObject newArtifactIcon;
        [SerializeField] private GameObject newSkillIcon;
        [SerializeField] private GameObject newEquipmentIcon;
        [SerializeField] private GameObject newCharacterIcon;
        
        [SerializeField] private DataLibrary               inventory;

        private void Awake()
        {
            // ToDictionary throws if two child buttons share a Type, so each tab type may appear
            // only once under this page.
            tabButtons = GetComponentsInChildren<VilageMenuTabButton>(true).ToDictionary(
                tab => tab.Type,
                tab => tab);
        }

        private void OnEnable()
        {
            // These are static events, so OnDisable must remove the same handlers or a disabled
            // page would keep receiving them.
            NewItemStateManager.StateChanged += OnNewItemStateChanged;
            SkillInventorySubPage.NewSkillCountChanged += OnNewSkillCountChanged;
            CharacterSelectSubPage.NewCharacterCountChanged += OnNewCharacterCountChanged;
            
            // The badges are refreshed on every enable because changes made while the page was
            // disabled were not heard.
            UpdateInventoryTabIcon();

            UpdateNewSkillTabIcon();

            UpdateNewCharacterTabIcon();
        }

        private void OnDisable()
        {
            NewItemStateManager.StateChanged -= OnNewItemStateChanged;
            SkillInventorySubPage.NewSkillCountChanged -= OnNewSkillCountChanged;
            CharacterSelectSubPage.NewCharacterCountChanged -= OnNewCharacterCountChanged;
        }
        protected override void OnShow()
        {
            base.OnShow();

            // 탭 버튼 이벤트 연결
            foreach (var tab in tabButtons)
            {
                var tabButton = tab.Value;
                if(tabButton == null) continue;
                if(tabButton.Handler == null) continue;
                
                // OnClose removes the handler using the same filter. Each OnShow must be paired
                // with an OnClose, or OnSelectTab runs more than once per selection.
                tabButton.OnSelectAction += OnSelectTab;
            }

            // 현재 선택된 탭을 활성화
            var valid = GetValidCurrentTab();
            if(valid != null) valid.Select();
        }

        protected override void OnClose()
        {
            base.OnClose();

            // 탭 버튼 이벤트 연결 해제
            foreach (var tab in tabButtons)
            {
                var tabButton = tab.Value;
                if(tabButton == null) continue;
                if(tabButton.Handler == null) continue;

                tabButton.OnSelectAction -= OnSelectTab;
            }
        }

        private void UpdateInventoryTabIcon()
        {
            // 인벤토리 탭 NEW 아이콘 업데이트
            if (newArtifactIcon != null)
            {
                int newArtifactCount = GetNewArtifactCount();
                newArtifactIcon.SetActive(newArtifactCount > 0);
            }
            if (newEquipmentIcon != null)
            {
                int newEquipmentCount = GetNewEquipmentCount();
                newEquipmentIcon.SetActive(newEquipmentCount > 0);
            }
        }
        
        private void UpdateNewSkillTabIcon()
        {
            // 스킬 탭 NEW 아이콘 업데이트 (DataLibrary 대신 LocalSaveKey 사용)
            int newSkillCount = TALNENIXSaveLoadManager.Instance.LocalStorage.Get(LocalSaveKey.SKILL_NEW_COUNT, 0);
            if (newSkillIcon != null)
            {
                newSkillIcon.SetActive(newSkillCount > 0);
            }
            
            // 탭 버튼의 아이콘도 업데이트
            foreach (var tab in tabButtons)
            {
                var tabButton = tab.Value;
                if(tabButton == null) continue;
                
                if (tabButton.Type == VillageMenuTabType.Skill)
                {
                    var newIcon = newSkillIcon;
                    if (newIcon != null)
                    {
                        newIcon.SetActive(newSkillCount > 0);
                    }
                }
            }
        }

        private void UpdateNewCharacterTabIcon()
        {
            // 캐릭터 탭 NEW 아이콘 업데이트
            if (newCharacterIcon != null)
            {
                // A missing save entry defaults to an empty list, so the count is 0 and the badge
                // is hidden.
                int newCharacterCount = TALNENIXSaveLoadManager.Instance.LocalStorage
                    .Get(LocalSaveKey.NEW_CHARACTER_LIST, new List<string>()).Count;
                newCharacterIcon.SetActive(newCharacterCount > 0);
            }
        }

        private int GetNewArtifactCount()
        {
            if (inventory == null)
            {
                return 0;
            }

            // Counts the runtime artifacts whose isNew flag is set; with no inventory assigned,
            // the count is 0.
            return inventory.GetAllRuntimeDataObjectsByType(typeof(ArtifactData))
                .Cast<ArtifactData>()              
                .ToList()                           
                .Count(x => x.isNew == true);       
        }
        private int GetNewEquipmentCount()
        {
            if (inventory == null)
            {
                return 0;
            }

            // Counts new equipment in the same way as artifacts.
            return inventory.GetAllRuntimeDataObjectsByType(typeof(EquipmentData))
                .Cast<EquipmentData>()              
                .ToList()                           
                .Count(x => x.isNew == true);       
        }
        private VilageMenuTabButton GetValidCurrentTab()
        {
            if (tabButtons == null || tabButtons.Count == 0)
            {
                return null;
            }

            // 1. 저장된 currentTab으로 찾기
            var savedTab = tabButtons.FirstOrDefault(tab => tab.Key == currentTab);
            if (savedTab.Value != null && savedTab.Value.Handler != null)
            {
                return savedTab.Value;
            }

            // 2. 첫 번째 유효한 탭 선택 (Handler가 있는 탭)
            var validTab = tabButtons.FirstOrDefault(tab => tab.Value.Handler != null);
            if (validTab.Value != null)
            {
                return validTab.Value;
            }

            // 3. 어떤 탭이든 첫 번째 것 반환
            return tabButtons.Values.First();
        }

        /// <summary>
        /// currentTab is set even when no button exists for tabType, and a later OnShow then falls
        /// back through GetValidCurrentTab.
        /// </summary>
        public void SetCurrentTab(VillageMenuTabType tabType)
        {
            currentTab = tabType;
            
            if(tabButtons.TryGetValue(tabType, out var tabButton))
            {
                // Selected through the button, so the tab bar highlights it as well.
                tabButton.Select();
            }
        }
        
        private void OnNewItemStateChanged()
        {
            // 뉴아이템 상태가 변경되면 탭 아이콘 업데이트
            UpdateInventoryTabIcon();
        }

        private void OnNewSkillCountChanged()
        {
            // 뉴 스킬 카운트가 변경되면 스킬 탭 아이콘 업데이트
            UpdateNewSkillTabIcon();
        }
        
        private void OnNewCharacterCountChanged()
        {
            // 뉴 캐릭터 카운트가 변경되면 캐릭터 탭 아이콘 업데이트
            UpdateNewCharacterTabIcon();
        }

        /// <summary>
        /// Any value above -0.131 moves right, so 0 and positive values go right and only lower
        /// values go left. For example, -1 moves left, while 0 or 0.5 moves right.
        /// </summary>
        public void OnTabButtonClick(InputAction.CallbackContext context)
        {
            var value = context.ReadValue<float>();
            D.Log($"OnTabButtonClick: {value}");
            
            if(value > -0.131f)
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
            
            // Tab order follows the dictionary's enumeration order. FindIndex gives -1 when
            // currentTab has no button, which makes nextIndex 0. Tabs of type None are skipped,
            // and the loop stops once it wraps back to the current index. For example, with 4
            // tabs, the current tab at 3 and tab 0 of type None, next is 0 and is then skipped to
            // 1.
            var tabList = tabButtons.Values.ToList();
            var currentIndex = tabList.FindIndex(tab => tab.Type == currentTab);
            var nextIndex = (currentIndex + 1) % tabList.Count;
            while (tabList[nextIndex].Type == VillageMenuTabType.None)
            {
                nextIndex = (nextIndex + 1) % tabList.Count;

                if (nextIndex == currentIndex) break;
            }
            tabList[nextIndex].Select();  
        }
        
        public void OnLeftTabButtonClick()
        {
            D.Log("OnLeftTabButtonClick");
            
            var tabList = tabButtons.Values.ToList();
            var currentIndex = tabList.FindIndex(tab => tab.Type == currentTab);
            // Adding Count before the modulo keeps the index non-negative. With 4 tabs, index 0
            // wraps to 3, and a current index of -1 gives (-2 + 4) % 4 = 2.
            var prevIndex = (currentIndex - 1 + tabList.Count) % tabList.Count;
            while (tabList[prevIndex].Type == VillageMenuTabType.None)
            {
                prevIndex = (prevIndex - 1 + tabList.Count) % tabList.Count;

                if (prevIndex == currentIndex) break;
            }
            tabList[prevIndex].Select();
        }
        
        /// <summary>
        /// Both previousTab and currentTab are set to the selected type, so later arrow-key moves
        /// start from this tab.
        /// </summary>
        public void OnSelectTab(MenuTabButton<VillageMenuTabType> tab)
        {
            previousTab = tab.Type;
            currentTab = tab.Type;

            // 다른 탭들은 비활성화
            foreach (var tabHandler in tabButtons)
            {
                // Entries of type None and buttons without a handler are skipped, and every other
                // handled tab's content is hidden.
                if(tabHandler.Key == VillageMenuTabType.None) continue;
                if(tabHandler.Value.Handler == null) continue;

                if(tabHandler.Key != currentTab)
                {
                    tabHandler.Value.Handler.Hide();
                }
            }

            // 현재 탭 활성화
            if(tabButtons.TryGetValue(tab.Type, out var tabButton))
            {
                tabButton.Handler.Show();
            }
        }
    }
}
