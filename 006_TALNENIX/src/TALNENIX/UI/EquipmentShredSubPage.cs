/*
 * Lets the player mark several unequipped items of one tab for shredding, either equipment
 * matching the tab's target type or artifacts on the artifact tab. Grid focus comes from the
 * `EventSystemSelecterManager.Selected` stream and passes through `OnEventSystemSelectEvent`,
 * `ProcessItemSelection` and `UpdateSelectionButtons`. These set `selectedData` and show the
 * select or deselect button. Those buttons add `selectedData` to or remove it from
 * `selectedDataList`, and each change triggers a refresh. The refresh rebuilds the grid from
 * `GetTargetItems`, highlights marked items and shows the summed shred reward. The shred button
 * sends equipment and artifacts to their creators' `Shred` methods and merges the results for the
 * result popup. It also checks two achievements against the summed reward of that single shred.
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
using System.Linq;
using System;
using Welnoria.Techtree;
using TMPro;

namespace TALNENIX.UI
{
    public class EquipmentShredSubPage : BaseSubPage
    {
        /// <summary>
        /// Unlocked when the reward sum of a single shred reaches `_shredAchievement1Threshold`;
        /// sums are not accumulated across shreds.
        /// </summary>
        [SerializeField]
        private AchievementData _shredAchievement1;
        [SerializeField]
        private int _shredAchievement1Threshold = 100;

        /// <summary>
        /// Same rule as the first achievement, using its own threshold, so a large enough shred can
        /// unlock both at once.
        /// </summary>
        [SerializeField]
        private AchievementData _shredAchievement2;
        [SerializeField]
        private int _shredAchievement2Threshold = 1000;



        [SerializeField]
        private DataLibrary inventory;
        [SerializeField]
        private EquipmentCategoryHolder inventoryHolder;

        [SerializeField]
        private InventorySortType inventorySortType = InventorySortType.SortByRarity;
        [SerializeField]
        private List<InventorySortType> sortTypeList = new List<InventorySortType> { InventorySortType.SortByRarity };

        [SerializeField]
        private InventoryTabType selectedType;

        /// <summary>
        /// The item that last received grid focus; the select and deselect buttons act on it.
        /// </summary>
        [SerializeField]
        private DataObject selectedData;
        /// <summary>
        /// Items marked for shredding. Entries stay unique because `OnSelectButtonClicked` adds an
        /// item only when `Contains` fails.
        /// </summary>
        [SerializeField]
        private List<DataObject> selectedDataList = new List<DataObject>();

        [SerializeField]
        private EnhancedGridScrollController scrollController;

        [SerializeField]
        private TMP_Text shredResultText;

        [SerializeField]
        private GameObject shredButton;
        [SerializeField]
        private GameObject selectButton;
        [SerializeField]
        private GameObject deselectButton;

        /// <summary>
        /// The grid is padded with nulls up to this many slots, so 10 eligible items still produce
        /// 32 cells.
        /// </summary>
        private readonly int DEFAULT_RENDER_COUNT = 32;
        private List<DataObject> displayList = new List<DataObject>();

        private IDisposable _onSelectSubscription;

        public override SubPageType Type => SubPageType.EquipmentShred;
        /// <summary>
        /// Carries the scroll flag into the deferred `CoRefresh`; every pending coroutine reads the
        /// most recent value.
        /// </summary>
        private bool _refreshScrollTop;

        protected override void Awake()
        {
            base.Awake();
        }

        private void OnEnable()
        {
            // The handle is kept so `OnDisable` can end the subscription; `AddTo(this)` also binds
            // it to the component's lifetime.
            _onSelectSubscription = MMPersistentSingleton<EventSystemSelecterManager>.Instance.Selected
             .Subscribe(x => OnEventSystemSelectEvent(x))
             .AddTo(this);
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

            // Clears new-item markers for every listed entry, including the null padding, but only
            // while the page is open.
            if(isOpen)
            {
                NewItemStateManager.Instance.RemoveNewItemIcons(displayList);
            }
        }

        /// <summary>
        /// Changing tabs empties the marked list and hides all three buttons, so a shred never
        /// mixes items from two tabs.
        /// </summary>
        public void SelectType(InventoryTabType type)
        {
            D.Log("SetTargetType: " + type);
            selectedType = type;

            selectedDataList.Clear();
            selectedData = null;
            selectButton.SetActive(false);
            deselectButton.SetActive(false);
            shredButton.SetActive(false);

            RefreshInventoryView(true);
        }

        /// <summary>
        /// When the page is inactive the rebuild runs at once because a coroutine cannot start;
        /// otherwise it waits one frame in `CoRefresh`.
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
            // Waits one frame, so a refresh requested during a button handler runs after that
            // handler has finished.
            yield return null;

            var isScrollToTop = _refreshScrollTop;
            DoRefreshInventoryView(isScrollToTop);
        }

        private void DoRefreshInventoryView(bool isScrollToTop)
        {
            inventoryHolder.TitleText.text = MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.GetLocalizedText(System.Enum.GetName(typeof(InventoryTabType), selectedType));

            displayList.Clear();
            // `GetTargetItems` returns an already sorted list without nulls, so the padding below
            // always sits after the real items.
            displayList.AddRange(GetTargetItems());

            // 최소 슬롯 갯수 맞추기 - null, EmptySlot 처리
            if (displayList.Count < DEFAULT_RENDER_COUNT)
            {
                for (var i = displayList.Count; i < DEFAULT_RENDER_COUNT; i++)
                {
                    displayList.Add(null);
                }
            }

            var cellSize = scrollController.SlotPrefab.RectTransform.rect.height;

            // Totals the quantity part (`Item2`) of each marked item's shred reward for the
            // preview text; entries that are neither equipment nor artifacts add nothing. For
            // example, rewards of 40 and 60 show as 100.
            int sum = 0;
            for(int i = 0; i < selectedDataList.Count; ++i)
            {
                var data = selectedDataList[i];
                var equipment = data as EquipmentData;
                if (equipment != null)
                {
                    sum += equipment.GetShredReward(equipment.rarity).Item2;
                }
                else
                {
                    var artifact = data as ArtifactData;
                    if (artifact != null)
                    {
                        sum += artifact.GetShredReward(artifact.rarity).Item2;
                    }                    
                }
            }


            // The `N0` format prints no decimals and adds group separators, so 1250 appears as
            // "1,250" under a culture that uses commas.
            shredResultText.text = $"{sum:N0}";


            // A hash set makes the per-slot membership test constant time; it stays null when
            // nothing is marked, so the lookup is skipped.
            var set = selectedDataList.Count > 0 ? new HashSet<DataObject>(selectedDataList) : null;

            var slotDataSet = new List<EnhancedScrollerSlotData>(displayList.Count);

            for (int slotIndex = 0; slotIndex < displayList.Count; slotIndex++)
            {
                var slotData = displayList[slotIndex];

                // Marks the slot the controller treats as current: slot 0 when scrolling to the
                // top, otherwise the slot whose guid matches `selectedData`, which keeps the
                // scroll position.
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

                bool isSelected = set != null && slotData != null && set.Contains(slotData);
                var instanceData = new EnhancedScrollerSlotData(slotIndex, slotData, cellSize, isSelected, setAsSelectedIndex);
                slotDataSet.Add(instanceData);
            }

            scrollController.SetData(slotDataSet);
        }


        /// <summary>
        /// Sorts in place by rarity descending, then level descending. Entries that are neither
        /// equipment nor artifacts, including nulls, count as rarity 0 and level 0 and so fall to
        /// the end.
        /// </summary>
        public List<DataObject> SortInventoryView(List<DataObject> items)
        {
            // 정렬
            switch (inventorySortType)
            {
                default:
                    items.Sort((a, b) => {
                        int ar = 0;
                        int br = 0;
                        int al = 0;
                        int bl = 0;
                        {
                            var equipment = a as EquipmentData;
                            if (equipment != null)
                            {
                                ar = (int)equipment.rarity;
                                al = equipment.level;
                            }
                            else
                            {
                                var artifact = a as ArtifactData;
                                if (artifact != null)
                                {
                                    ar = (int)artifact.rarity;
                                    al = artifact.level;
                                }
                            }
                        }
                        {
                            var equipment = b as EquipmentData;
                            if (equipment != null)
                            {
                                br = (int)equipment.rarity;
                                bl = equipment.level;
                            }
                            else
                            {
                                var artifact = b as ArtifactData;
                                if (artifact != null)
                                {
                                    br = (int)artifact.rarity;
                                    bl = artifact.level;
                                }
                            }
                        }

                        var rarityComp = br.CompareTo(ar);
                        if (rarityComp == 0)
                        {
                            return bl.CompareTo(al);
                        }
                        return rarityComp;
                    });
                    break;
            }

            return items;
        }



        /// <summary>
        /// Adds the focused item once and swaps the select button for the deselect button; the
        /// shred button is shown as soon as one item is marked.
        /// </summary>
        public void OnSelectButtonClicked()
        {
            if (selectedData == null)
                return;

            if (selectedDataList.Contains(selectedData) == false)
            {
                selectedDataList.Add(selectedData);

                selectButton.SetActive(false);
                deselectButton.SetActive(true);

                if(selectedDataList.Count > 0)
                {
                    shredButton.SetActive(true);
                }
            }

            RefreshInventoryView();
        }

        /// <summary>
        /// Removes the focused item if it is marked; the shred button is hidden when the last
        /// marked item is removed.
        /// </summary>
        public void OnDeselectButtonClicked()
        {
            if (selectedData == null)
                return;

            if (selectedDataList.Contains(selectedData))
            {
                selectedDataList.Remove(selectedData);

                selectButton.SetActive(true);
                deselectButton.SetActive(false);

                if(selectedDataList.Count <= 0)
                {
                    shredButton.SetActive(false);
                }
            }

            RefreshInventoryView();
        }

        /// <summary>
        /// The reward sum uses the same rule as the preview in `DoRefreshInventoryView` and is used
        /// here only for the achievement thresholds.
        /// </summary>
        public void OnShredButtonClicked()
        {
            if(selectedDataList.Count <= 0)
                return;

            int sum = 0;
            foreach(var data in selectedDataList)
            {
                var equipment = data as EquipmentData;
                if (equipment != null)
                {
                    sum += equipment.GetShredReward(equipment.rarity).Item2;
                }
                else
                {
                    var artifact = data as ArtifactData;
                    if (artifact != null)
                    {
                        sum += artifact.GetShredReward(artifact.rarity).Item2;
                    }                    
                }
            }

            // The marked list is split by type because equipment and artifacts are shredded by
            // different creators; a creator is called only when its group is non-empty.
            var equipments = selectedDataList.OfType<EquipmentData>().ToList();
            var artifacts = selectedDataList.OfType<ArtifactData>().ToList();

            // Rewards from both creators are appended as (resource, quantity) pairs, so the same
            // resource can appear more than once.
            var rewards = new List<(TechtreeResources res, int quantity)>();
            if (equipments.Count > 0)
            {
                rewards.AddRange(EquipmentCreator.Shred(equipments, inventory));
            }
            if (artifacts.Count > 0)
            {
                rewards.AddRange(ArtifactCreator.Shred(artifacts, inventory));
            }

            // Both achievements are checked independently; with a sum of 150 and thresholds of 100
            // and 1000, only the first is unlocked.
            if (sum > 0)
            {
                if (_shredAchievement1 != null)
                {
                    if(sum >= _shredAchievement1Threshold)
                    {
                        var achievement = _shredAchievement1.runtimeClone as AchievementData;
                        if(achievement != null)
                        {
                            if(achievement.CurrentScore < achievement.MaxScore)
                            {
                                achievement.SetUnlocked();
                            }
                        }
                    }
                }

                if (_shredAchievement2 != null)
                {
                    if(sum >= _shredAchievement2Threshold)
                    {
                        var achievement = _shredAchievement2.runtimeClone as AchievementData;
                        if(achievement != null)
                        {
                            if(achievement.CurrentScore < achievement.MaxScore)
                            {
                                achievement.SetUnlocked();
                            }
                        }
                    }
                }
            }

            // The popup is fetched and then opened explicitly. The selection reset and the
            // scroll-to-top refresh run only when it is found.
            var popup = PopupManager.GetPopup(PopupType.EquipmentShredResultPopup) as EquipmentShredResultPopup;
            if (popup != null)
            {
                popup.SetData(rewards);
                popup.Open();

                selectedDataList.Clear();
                selectedData = null;
                selectButton.SetActive(false);
                deselectButton.SetActive(false);
                shredButton.SetActive(false);

                RefreshInventoryView(true);
            }
        }


        /// <summary>
        /// An unknown current value gives index -1, which wraps to entry 0; otherwise the index
        /// steps forward and wraps at the end of the list.
        /// </summary>
        public void OnSortButtonClicked()
        {
            var idx = sortTypeList.IndexOf(inventorySortType);
            idx = (idx + 1) % sortTypeList.Count;

            inventorySortType = sortTypeList[idx];
            RefreshInventoryView(true);
        }

        /// <summary>
        /// Focus on something that is not an inventory item, or on an empty slot, clears
        /// `selectedData` and hides both buttons; the marked list and the shred button are left as
        /// they are.
        /// </summary>
        private void OnEventSystemSelectEvent(GameObject selectedObject)
        {
            var info = (selectedObject != null) ? selectedObject.GetComponent<InventoryBaseItemInfo>() : null;
            //선택대상이 인벤토리 아이템이고 아이템이 비어있지 않다.
            if (info == null || info.Data == null)
            {
                selectedData = null;
                selectButton.SetActive(false);
                deselectButton.SetActive(false);
                return;
            }
            else
            {

                ProcessItemSelection(info);
            }
        }

        /// <summary>
        /// Data that is not a `DataObject` leaves `selectedData` null, so both select handlers
        /// return early until a valid item gets focus.
        /// </summary>
        private void ProcessItemSelection(InventoryBaseItemInfo info)
        {
            selectedData = info.Data as DataObject;
            if (selectedData == null)
            {
                selectButton.SetActive(false);
                deselectButton.SetActive(false);
                return;
            }

            NewItemStateManager.Instance.RemoveNewItemIcon(selectedData);
            UpdateSelectionButtons(selectedData);
        }

        /// <summary>
        /// Exactly one of the two buttons is visible, depending on whether the item is already
        /// marked.
        /// </summary>
        private void UpdateSelectionButtons(DataObject data)
        {
            bool isSelected = selectedDataList.Contains(data);
            selectButton.SetActive(!isSelected);
            deselectButton.SetActive(isSelected);
        }

        /// <summary>
        /// The artifact tab lists every unequipped artifact. Every other tab maps to an equipment
        /// target type and keeps only unequipped equipment with that `targetEquipID`. A null result
        /// from the library becomes an empty list.
        /// </summary>
        private List<DataObject> GetTargetItems()
        {
            if (selectedType == InventoryTabType.Artifact)
            {
                var artifacts = inventory.GetAllRuntimeDataObjectsByType(typeof(ArtifactData), false);
                var unEquippedItems = (artifacts == null) ? new List<DataObject>() : new List<DataObject>(artifacts.Count);
                if (artifacts != null)
                {
                    for (int i = 0; i < artifacts.Count; ++i)
                    {
                        var item = artifacts[i] as ArtifactData;
                        if (item != null)
                        {
                            if (item.IsEquipped() == false)
                            {
                                unEquippedItems.Add(item);
                            }
                        }
                    }
                }

                return SortInventoryView(unEquippedItems);
            }
            else
            {
                var targetType = selectedType.ToEquipmentTypeTarget();
                var allEquipments = inventory.GetAllRuntimeDataObjectsByType(typeof(EquipmentData), false);
                
                var unEquippedItems = (allEquipments == null) ? new List<DataObject>() : new List<DataObject>(allEquipments.Count);
                if (allEquipments != null)
                {
                    for (int i = 0; i < allEquipments.Count; ++i)
                    {
                        var item = allEquipments[i] as EquipmentData;
                        if (item != null && item.targetEquipID == targetType && item.IsEquipped() == false)
                        {
                            unEquippedItems.Add(item);
                        }
                    }
                }

                return SortInventoryView(unEquippedItems);
            }
        }
    }
}
