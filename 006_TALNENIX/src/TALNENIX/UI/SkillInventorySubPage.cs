/*
 * Builds the current hero's skill unlock rows, tracks which skill card has focus, and spends costs
 * to unlock or level up that skill. Focus changes arrive through the event-system selection
 * stream, which sets selectedData and shows only the button that applies. After a success, the
 * result popup is filled and opened, NewSkillCountChanged is raised, and the rows and buttons are
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria;
using MoreMountains.Tools;
using R3;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// Skill unlock list of the current hero, one holder row per group of skills of the same unlock
    /// type. The buttons pay the unlock or level-up cost of the focused skill, apply it, raise its
    /// event and show the result popup.
    /// </summary>
    public class SkillInventorySubPage : BaseSubPage
    {
        [SerializeField] private DataLibrary dataLibrary;
        [SerializeField] private SkillUnlockInfoHolderScrollController scrollController;
        [SerializeField] private GameObject unlockButton;
        [SerializeField] private GameObject levelUpButton;

        private SkillUnlockData selectedData;
        private IDisposable _onSelectSubscription;

        /// <summary>
        /// Static, so listeners on any object hear it; it fires after every successful unlock or
        /// level-up.
        /// </summary>
        public static Action NewSkillCountChanged;

        public override SubPageType Type => SubPageType.SkillInventory;

        private void OnEnable()
        {
            _onSelectSubscription = MMPersistentSingleton<EventSystemSelecterManager>.Instance.Selected
                .Subscribe(x => OnEventSystemSelect(x))
                .AddTo(this);
        }

        private void OnDisable()
        {
            _onSelectSubscription?.Dispose();
        }

        public override void OnShow()
        {
            base.OnShow();
            RefreshInventoryView();
        }

        /// <summary>
        /// A row holds as many skills as the holder prefab has slots; the first row gets the focus.
        /// </summary>
        public void RefreshInventoryView()
        {
            var heroType = MMSingleton<CharacterManager>.Instance.CurrentHero.Type;
            // Cards per row, at least 1 so the row loop always advances; with a four-slot prefab
            // and ten skills in one group, rows start at 0, 4 and 8, and the last shows two cards.
            int columns = Mathf.Max(1, (scrollController.SlotPrefab as SkillUnlockInfoHolderSlot).SlotList.Count);
            var rows = new List<EnhancedScrollerSlotData>();
            var skills = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(SkillUnlockData)).OfType<SkillUnlockData>()
                .Where(x => x.IsValidForSkillInventory(heroType));
            foreach (var group in skills.GroupBy(x => x.Type))
            {
                var list = group.ToList();
                for (int start = 0; start < list.Count; start += columns)
                {
                    // Every row of a group shares the same list and differs only in
                    // DataStartIndex, from which the holder slot picks its entries.
                    var holder = new SkillUnlockInfoHolderData { Type = group.Key, DataList = list, DataStartIndex = start };
                    // Only the very first row overall is marked selected, whatever its group.
                    rows.Add(new EnhancedScrollerSlotData(holder) { IsSelected = rows.Count == 0 });
                }
            }
            scrollController.SetData(rows);
        }

        private void OnEventSystemSelect(GameObject selectedObject)
        {
            // Unity's bool test treats a destroyed object as null; a selection that is not a skill
            // card leaves the current choice and the buttons unchanged.
            var slot = selectedObject ? selectedObject.GetComponent<SkillUnlockInfoSlot>() : null;
            if (slot == null)
            {
                return;
            }

            selectedData = slot.Info.Data;
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            unlockButton.SetActive(selectedData != null && !selectedData.Unlocked);
            // Level-up stays offered while Level is below the number of level-up actions; with
            // three actions it shows at Levels 0, 1 and 2.
            levelUpButton.SetActive(selectedData != null && selectedData.Unlocked && selectedData.Level < selectedData.LevelUpActions.Count);
        }

        /// <summary>
        /// Button handler (scene).
        /// </summary>
        public void OnUnlockButtonClicked()
        {
            // The unlock cost is consumed only after the other checks pass, since || stops at the
            // first true test.
            if (selectedData == null || selectedData.Unlocked || !selectedData.ConsumeUnlockCost())
            {
                return;
            }

            selectedData.Unlocked = true;
            selectedData.TriggerUnlock();
            (PopupManager.GetPopup(PopupType.SkillUnlockResultPopup) as SkillUnlockResultPopup)?.SetData(selectedData);
            OnSkillChanged(PopupType.SkillUnlockResultPopup);
        }

        /// <summary>
        /// Button handler (scene); the last level has no level-up action.
        /// </summary>
        public void OnLevelUpButtonClicked()
        {
            if (selectedData == null || !selectedData.Unlocked || selectedData.Level >= selectedData.LevelUpActions.Count
                || !selectedData.ConsumeLevelUpCost())
            {
                return;
            }

            // Level is raised before TriggerLevelUp and the popup read it, so both see the new
            // level.
            selectedData.Level++;
            selectedData.TriggerLevelUp();
            (PopupManager.GetPopup(PopupType.SkillEnhanceResultPopup) as SkillEnhanceResultPopup)?.SetData(selectedData);
            OnSkillChanged(PopupType.SkillEnhanceResultPopup);
        }

        private void OnSkillChanged(PopupType resultPopup)
        {
            PopupManager.OpenPopup(resultPopup);
            NewSkillCountChanged?.Invoke();
            // The rebuild marks the first row selected again, while selectedData keeps the changed
            // skill so UpdateButtons reflects its new state.
            RefreshInventoryView();
            UpdateButtons();
        }
    }
}
