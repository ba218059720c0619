/*
 * Shows the equipment that can be combined as a grid and lets the player pick two items for a mix
 * through `EquipmentCreator.Mix`. Grid focus arrives from the
 * `EventSystemSelecterManager.Selected` stream as `selectedData`. The select button puts that item
 * into the first HUD (`toMixEquipmentInfoHUD`), then into the second (`mixWithEquipmentInfoHUD`)
 * if the first can mix with it. A mix needs both HUDs filled. After it, the page unlocks an
 * achievement and opens a result popup. Every state change ends in `RefreshInventoryView`, which
 * rebuilds the slot list from the HUD contents and `selectedData` and passes it to the scroll
 * controller.
 */
using System.Collections;
using UnityEngine;
using Welnoria;
using TALNENIX.Manager;
using TALNENIX.Model;
using Dradaria;
using TALNENIX.Common;
using TALNENIX.Creators;
using Dradaria.Extensions;
using System.Collections.Generic;
using R3;
using MoreMountains.Tools;
using System;

namespace TALNENIX.UI
{
    public class EquipmentMixSubPage : BaseSubPage
    {
        /// <summary>
        /// Unlocked through its runtime clone after a mix that returns a new item, and only while
        /// its current score is below its maximum.
        /// </summary>
        [SerializeField]
        private AchievementData mixEquipmentAchievement;

        [SerializeField]
        private DataLibrary equipmentInventory;
        [SerializeField]
        private EquipmentCategoryHolder equipmentInventoryHolder;

        [SerializeField]
        private InventorySortType inventorySortType = InventorySortType.SortByRarity;
        /// <summary>
        /// `OnSortButtonClicked` cycles through this list, but `SortInventoryView` has only a
        /// default branch, so every entry sorts by rarity and then level.
        /// </summary>
        [SerializeField]
        private List<InventorySortType> sortTypeList = new List<InventorySortType> { InventorySortType.SortByRarity };

        [SerializeField]
        private InventoryTabType selectedType;

        /// <summary>
        /// The grid item that last received focus; it is separate from the two HUD slots, which
        /// hold the items actually chosen for the mix.
        /// </summary>
        [SerializeField]
        private EquipmentData selectedData;

        [SerializeField]
        private EquipmentInfoHUD toMixEquipmentInfoHUD;
        [SerializeField]
        private EquipmentInfoHUD mixWithEquipmentInfoHUD;
        [SerializeField]
        private GameObject selectButton;
        [SerializeField]
        private GameObject deselectButton;
        [SerializeField]
        private GameObject mixButton;

        [SerializeField]
        private EnhancedGridScrollController scrollController;

        /// <summary>
        /// The grid is padded with null entries up to this many slots, so with 5 mixable items the
        /// grid still gets 24 cells, 19 of them empty.
        /// </summary>
        private readonly int DEFAULT_RENDER_COUNT = 24;
        private List<EquipmentData> displayList = new List<EquipmentData>();

        private IDisposable _onSelectSubscription;

        public override SubPageType Type => SubPageType.EquipmentMix;
        /// <summary>
        /// Carries the scroll flag into the deferred `CoRefresh`; every coroutine that is still
        /// pending reads the value set by the most recent call.
        /// </summary>
        private bool _refreshScrollTop;

        protected override void Awake()
        {
            base.Awake();
        }

        private void OnEnable()
        {
            // The handle is kept so `OnDisable` can end the subscription; `AddTo(this)` also ties
            // it to this component's lifetime.
            _onSelectSubscription = MMPersistentSingleton<EventSystemSelecterManager>.Instance.Selected
             .Subscribe(x => OnEventSystemSelect(x))
             .AddTo(this);

            // `StartCoroutine` needs an active, enabled behaviour, so the refresh is started only
            // when that holds.
            if (isActiveAndEnabled)
            {
                StartCoroutine(CoRefresh());
            }
        }

        private void OnDisable()
        {
            _onSelectSubscription?.Dispose();
        }

        public override void OnShow()
        {
            base.OnShow();

            RefreshInventoryView(true);
        }

        public override void OnHide()
        {
            base.OnHide();

            // New-item markers are cleared for everything listed; the null padding entries go to
            // the manager as well.
            if (isOpen)
            {
                NewItemStateManager.Instance.RemoveNewItemIcons(displayList);
            }
        }

        /// <summary>
        /// Switching tabs empties both HUDs and hides the mix button, so a mix never pairs items
        /// from different tabs; the grid returns to the top.
        /// </summary>
        public void SelectType(InventoryTabType type)
        { 
            selectedType = type;
            var targetType = type.ToEquipmentTypeTarget();
            D.Log("SetTargetType: " + targetType);

            selectedData = null;
            toMixEquipmentInfoHUD.Draw(null);
            mixWithEquipmentInfoHUD.Draw(null);
            mixButton.SetActive(false);

            RefreshInventoryView(true);
        }

        /// <summary>
        /// When the page is inactive the rebuild runs at once because no coroutine can start;
        /// otherwise it is deferred by one frame through `CoRefresh`.
        /// </summary>
        public void RefreshInventoryView(bool isScrollToTop = false)
        {
            _refreshScrollTop = isScrollToTop;
            if (isActiveAndEnabled == false)
            {
                DoRefreshInventoryView(isScrollToTop);
                return;
            }

            _refreshScrollTop = isScrollToTop;
            StartCoroutine(CoRefresh());
        }

        private IEnumerator CoRefresh()
        {
            yield return null;

            var isScrollToTop = _refreshScrollTop;
            DoRefreshInventoryView(isScrollToTop);
        }

        private void DoRefreshInventoryView(bool isScrollToTop)
        {
            var targetType = selectedType.ToEquipmentTypeTarget();
            equipmentInventoryHolder.TitleText.text = MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.GetLocalizedText(System.Enum.GetName(typeof(InventoryTabType), selectedType));

            // A null result is treated as an empty list; the grid then shows only padding.
            var mixableEquipmentList = NewItemStateManager.Instance.GetPairedMixableEquipments(equipmentInventory, targetType);

            displayList.Clear();
            if (mixableEquipmentList != null)
            {
                // The list is sorted in place before it is copied into `displayList`, so the
                // padding nulls always come after the real items.
                SortInventoryView(mixableEquipmentList);
                displayList.AddRange(mixableEquipmentList);
            }

            // 최소 슬롯 갯수 맞추기 - null, EmptySlot 처리
            if (displayList.Count < DEFAULT_RENDER_COUNT)
            {
                for (var i = displayList.Count; i < DEFAULT_RENDER_COUNT; i++)
                {
                    displayList.Add(null);
                }
            }

            var cellSize = scrollController.SlotPrefab.RectTransform.rect.height;
            var slotDataSet = new List<EnhancedScrollerSlotData>(displayList.Count);

            for (int slotIndex = 0; slotIndex < displayList.Count; slotIndex++)
            {
                var slotData = displayList[slotIndex];

                // Marks the slot the controller should treat as current: slot 0 when scrolling to
                // the top, otherwise the slot whose guid matches `selectedData`. If none matches,
                // no slot is marked.
                bool setAsSelectedIndex = false;
                if (isScrollToTop)
                {
                    if (slotIndex == 0)
                        setAsSelectedIndex = true;
                }
                else // 스크롤 위치 보존이 필요한 상황
                {
                    if (slotData != null && selectedData != null)
                        setAsSelectedIndex = slotData.guid == selectedData.guid;
                }

                // The highlight flag comes from `IsSelected`, so items already in a HUD and mix
                // partners of the first HUD item are both shown as selected.
                var instanceData = new EnhancedScrollerSlotData(slotIndex, slotData, cellSize, slotData != null && IsSelected(slotData), setAsSelectedIndex);

                slotDataSet.Add(instanceData);
            }

            scrollController.SetData(slotDataSet);
        }

        /// <summary>
        /// Returns true for an item that is compatible with the first HUD item, or that shares a
        /// guid with either HUD item; empty slots are never highlighted.
        /// </summary>
        private bool IsSelected(EquipmentData data)
        {
            if (data == null)
                return false;

            if (toMixEquipmentInfoHUD.Data.IsNotNull() && toMixEquipmentInfoHUD.Data.CanMixWith(data))
            {
                return true;
            }

            if (toMixEquipmentInfoHUD.Data.HasSameGuid(data) || mixWithEquipmentInfoHUD.Data.HasSameGuid(data))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Sorts in place by rarity descending, then level descending, with nulls last; for
        /// example, rarity 3 level 1 comes before rarity 2 level 9.
        /// </summary>
        public List<EquipmentData> SortInventoryView(List<EquipmentData> equipments)
        {
            // 정렬
            switch (inventorySortType)
            {
                default:
                    equipments.Sort((a, b) => {
                        if (a == null && b == null) return 0;
                        if (a == null) return 1;
                        if (b == null) return -1;

                        var rarityComp = b.rarity.CompareTo(a.rarity);
                        if (rarityComp == 0)
                        {
                            return b.level.CompareTo(a.level);
                        }
                        return rarityComp;
                    });
                    break;
            }

            return equipments;
        }



        /// <summary>
        /// The first click fills the first HUD. A later click fills the second HUD and shows the
        /// mix button, but only when that slot is empty and the item is compatible. Any other case
        /// changes nothing except the refresh.
        /// </summary>
        public void OnSelectButtonClicked()
        {
            if (selectedData == null)
                return;

            if (toMixEquipmentInfoHUD.Data == null)
            {
                toMixEquipmentInfoHUD.Draw(selectedData);
            }
            else if (mixWithEquipmentInfoHUD.Data == null && toMixEquipmentInfoHUD.Data.CanMixWith(selectedData))
            {
                mixWithEquipmentInfoHUD.Draw(selectedData);
                mixButton.SetActive(true);
            }
            RefreshInventoryView();
        }

        /// <summary>
        /// Clears whichever HUD holds the focused item; the mix button is hidden only when the
        /// second HUD is cleared.
        /// </summary>
        public void OnDeselectButtonClicked()
        {
            if (selectedData == null)
                return;

            if (toMixEquipmentInfoHUD.Data.IsSameAs(selectedData))
            {
                toMixEquipmentInfoHUD.Draw(null);
            }
            else if (mixWithEquipmentInfoHUD.Data.IsSameAs(selectedData))
            {
                mixWithEquipmentInfoHUD.Draw(null);
                mixButton.SetActive(false);
            }
            RefreshInventoryView();
        }

        /// <summary>
        /// Returns early unless both HUDs are filled and compatible. The HUDs are reset only if the
        /// result popup actually opens.
        /// </summary>
        public void OnMixButtonClicked()
        {
            if (toMixEquipmentInfoHUD.Data.IsNull() || mixWithEquipmentInfoHUD.Data.IsNull())
                return;

            if (false == toMixEquipmentInfoHUD.Data.CanMixWith(mixWithEquipmentInfoHUD.Data))
                return;

            try
            {
                var newEquipment = EquipmentCreator.Mix(toMixEquipmentInfoHUD.Data as EquipmentData, mixWithEquipmentInfoHUD.Data as EquipmentData, equipmentInventory);
                if (newEquipment != null)
                {
                    if (mixEquipmentAchievement != null)
                    {
                        var achievement = mixEquipmentAchievement.runtimeClone as AchievementData;
                        if(achievement != null)
                        {
                            if(achievement.CurrentScore < achievement.MaxScore)
                            {
                                achievement.SetUnlocked();
                            }
                        }                        
                    }

                    var resultPopup = PopupManager.OpenPopup(PopupType.EquipmentMixResultPopup) as EquipmentMixResultPopup;
                    if (resultPopup != null)
                    {
                        resultPopup.SetData(newEquipment);
                        resultPopup.Open();

                        toMixEquipmentInfoHUD.Draw(null);
                        mixWithEquipmentInfoHUD.Draw(null);
                        mixButton.SetActive(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the mix is logged as a warning rather than propagated, so the
                // refresh below still runs.
                D.Warn($"[EquipmentMixSubPage] 믹스 실패: {ex.Message}");
            }

            // Runs after a success, a null result or a caught exception, so the grid always
            // reflects the current inventory.
            RefreshInventoryView(true);
        }


        public void OnSortButtonClicked()
        {
            // `IndexOf` returns -1 for a value not in the list, so (-1 + 1) % Count selects the
            // first entry; with two entries, index 1 wraps to 0.
            var idx = sortTypeList.IndexOf(inventorySortType);
            idx = (idx + 1) % sortTypeList.Count;

            inventorySortType = sortTypeList[idx];
            RefreshInventoryView(true);
        }

        /// <summary>
        /// Focus on anything without equipment data clears the selection and hides both buttons.
        /// The select button is shown when the first HUD is empty, or when the item mixes with it
        /// and the second HUD is still empty.
        /// </summary>
        private void OnEventSystemSelect(GameObject selectedObject)
        {
            var info = (selectedObject != null) ? selectedObject.GetComponent<EquipmentInfo>() : null;
            if (info != null && info.Data != null)
            {
                var data = info.Data as EquipmentData;
                if (data != null)
                {
                    selectedData = data;
                    // Focusing an item is treated as having seen it, so its new-item marker is
                    // removed.
                    NewItemStateManager.Instance.RemoveNewItemIcon(selectedData);

                    if (selectedData.IsSameAs(toMixEquipmentInfoHUD.Data) || selectedData.IsSameAs(mixWithEquipmentInfoHUD.Data))
                    {
                        selectButton.SetActive(false);
                        deselectButton.SetActive(true);
                    }
                    else
                    {
                        if (toMixEquipmentInfoHUD.Data == null)
                        {
                            selectButton.SetActive(true);
                        }
                        else if (toMixEquipmentInfoHUD.Data != null && selectedData.CanMixWith(toMixEquipmentInfoHUD.Data) && mixWithEquipmentInfoHUD.Data == null)
                        {
                            selectButton.SetActive(true);
                        }
                        else
                        {
                            selectButton.SetActive(false);
                        }
                        deselectButton.SetActive(false);
                    }
                }
            }
            else
            {
                selectedData = null;
                selectButton.SetActive(false);
                deselectButton.SetActive(false);
            }
        }
    }
}
