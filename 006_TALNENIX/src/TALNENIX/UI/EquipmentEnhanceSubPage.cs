/*
 * Drives an enhancement page that lists equipment or artifacts that can still be enhanced. It
 * previews the selected item at its current and next level, and spends resources to raise it by
 * one level or up to its maximum. A refresh filters the inventory by the selected tab, sorts it,
 * pads it with empty slots, passes slot data to the grid scroller and picks an entry, which
 * SetSelectedData then draws with its costs. Selection also follows the event system: focusing a
 * slot that carries data selects it, and anything else clears the selection. The displayList and
 * selectedData fields are shared by the refresh, the click handlers and OnHide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria;
using Dradaria;
using Dradaria.Extensions;
using MoreMountains.Tools;
using R3;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace TALNENIX.UI
{
    public class EquipmentEnhanceSubPage : BaseSubPage
    {
        public override SubPageType Type => SubPageType.EquipmentEnhance;

        /// <summary>
        /// Achievement assets; the checks below work on each asset's runtimeClone, and a null asset
        /// or a clone that is not an AchievementData skips the check.
        /// </summary>
        [SerializeField]
        private AchievementData maxEnhanceAchievement;

        [SerializeField]
        private AchievementData maxEnhanceLegendaryAchievement;

        [SerializeField]
        private AchievementData _allLegendaryMaxLevelAchievement;

        [SerializeField]
        private DataLibrary equipmentInventory;

        [SerializeField]
        private EquipmentCategoryHolder equipmentInventoryHolder;

        /// <summary>
        /// Current sort mode, changed only by cycling through sortTypeList; SortInventoryView
        /// applies the same rarity-then-level order for every mode.
        /// </summary>
        [SerializeField]
        private InventorySortType inventorySortType = InventorySortType.SortByRarity;

        /// <summary>
        /// Modes visited by OnSortButtonClicked; it must hold at least one entry because the cycle
        /// divides by its count, and with the single default entry a click re-sorts without
        /// changing mode.
        /// </summary>
        [SerializeField]
        private List<InventorySortType> sortTypeList = new()
        {
            InventorySortType.SortByRarity
        };

        /// <summary>
        /// Tab being shown: Artifact lists artifacts, and every other value is mapped to an
        /// equipment slot through ToEquipmentTypeTarget.
        /// </summary>
        [SerializeField]
        private InventoryTabType selectedType;

        [SerializeField]
        private EnhancedGridScrollController scrollController;

        /// <summary>
        /// Item drawn in the info panels and targeted by both enhance buttons; null when nothing is
        /// selectable.
        /// </summary>
        [SerializeField]
        private DataObject selectedData;

        [SerializeField]
        private InventoryBaseItemInfoHUD selectedEquipmentInfoDrawer;

        [SerializeField]
        private InventoryBaseItemInfoHUD enhancedEquipmentInfoDrawer;

        [SerializeField]
        private LocalizeStringEvent enhancePriceStringEvent;

        [SerializeField]
        private TMP_Text enhancePriceText;

        [SerializeField]
        private GameObject enhanceButtonIndicator;

        [SerializeField]
        private LocalizeStringEvent enhanceMaxPriceStringEvent;

        [SerializeField]
        private TMP_Text enhanceMaxPriceText;

        [SerializeField]
        private GameObject enhanceMaxButtonIndicator;

        /// <summary>
        /// Price text colors, chosen by whether CheckCanEnhance passes for the step count that
        /// price covers.
        /// </summary>
        [SerializeField]
        private Color canEnhanceColor = Color.white;

        [SerializeField]
        private Color cannotEnhanceColor = Color.red;

        public Color CanEnhanceColor => canEnhanceColor;
        public Color CannotEnhanceColor => cannotEnhanceColor;

        /// <summary>
        /// Minimum number of slots in the grid; shorter lists are padded with null entries so the
        /// scroller always has a full page.
        /// </summary>
        private readonly int DEFAULT_RENDER_COUNT = 24;
        private List<DataObject> displayList = new();
        /// <summary>
        /// Subscription to the event-system selection stream, created in OnEnable and disposed in
        /// OnDisable so a disabled page ignores selections.
        /// </summary>
        private IDisposable _onSelectSubscription;
        /// <summary>
        /// Scroll-to-top request, read by CoRefresh when it runs one frame after
        /// RefreshInventoryView set it.
        /// </summary>
        private bool _refreshScrollTop = false;

        protected override void Awake()
        {
            base.Awake();
        }

        private void OnEnable()
        {
            // AddTo also ties the subscription to this component's lifetime, so it ends on destroy
            // as well as in OnDisable.
            _onSelectSubscription = MonoBehaviourExtensions.AddTo(
               MMPersistentSingleton<EventSystemSelecterManager>.Instance.Selected.Subscribe(x => OnEventSystemSelectEvent(x)),
               this
           );
            if (this.isActiveAndEnabled)
            {
                // Rebuilds the list a frame after enabling, using whatever scroll flag was last
                // requested.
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
            // Showing the page always rebuilds the list and selects its first entry.
            RefreshInventoryView(true);
        }


        public override void OnHide()
        {
            base.OnHide();
            // Only when the page was open, clears the new-item markers for every entry currently
            // held in displayList.
            if (isOpen)
            {
                MMSingleton<NewItemStateManager>.Instance.RemoveNewItemIcons(displayList);
            }
        }

        public void SelectType(InventoryTabType type)
        {
            D.Log($"SetTargetType: {type}");
            // Changing the tab rebuilds the list and jumps to its top.
            this.selectedType = type;
            RefreshInventoryView(true);
        }

        public void SetSelectedData(DataObject data)
        {
            // A null argument leaves the previous selection and the panels untouched.
            if (data == null)
            {
                return;
            }
            selectedData = data;

            var itemData = data as IInventoryItemData;
            // Data that is not an IInventoryItemData is still stored as selected, but nothing is
            // redrawn.
            if (itemData == null)
            {
                return;
            }

            // The left panel shows the item at its current level, and the right panel previews the
            // same item one level higher.
            selectedEquipmentInfoDrawer.Draw(itemData, itemData.GetRarity(), itemData.GetLevel());
            enhancedEquipmentInfoDrawer.Draw(itemData, itemData.GetRarity(), itemData.GetLevel() + 1);

            // 设置强化按钮和强化消耗
            var (resource, cost) = itemData.GetEnhanceCost(itemData.GetRarity());
            if (resource != null)
            {
                // The cost is written into the localized string's persistent variable named "0";
                // any exception from the cast or assignment is swallowed, so the displayed price
                // keeps its old value.
                if (enhancePriceStringEvent.StringReference.TryGetValue("0", out var variable))
                {
                    try
                    {
                        ((Variable<int>)(variable as IntVariable)).Value = cost;
                    }
                    catch
                    {
                    }
                }
                // The color reflects whether a single enhancement step is affordable right now.
                enhancePriceText.color = itemData.CheckCanEnhance(itemData.GetRarity(), 1) ? canEnhanceColor : cannotEnhanceColor;
            }

            // 设置强化到最高级按钮和强化到最高级消耗
            var enhanceToMaxCount = itemData.GetMaxLevel() - itemData.GetLevel();
            // Steps to the cap: for example, max level 10 and level 7 give 3, and GetEnhanceCosts
            // returns one (resource, cost) entry per step.
            var enhanceCosts = itemData.GetEnhanceCosts(itemData.GetRarity(), enhanceToMaxCount);
            // With no cost entries, such as for an item already at its cap, the max price text and
            // its color keep their last values.
            if (enhanceCosts.Count > 0)
            {
                // Adds up the per-step costs; steps costing 100, 150 and 200 show 450.
                var totalCost = enhanceCosts.Sum(x => x.Item2);
                if (enhanceMaxPriceStringEvent.StringReference.TryGetValue("0", out var variable2))
                {
                    try
                    {
                        ((Variable<int>)(variable2 as IntVariable)).Value = totalCost;
                    }
                    catch
                    {
                    }
                }

                // Affordability is checked for the whole run of steps at once.
                enhanceMaxPriceText.color = itemData.CheckCanEnhance(itemData.GetRarity(), enhanceToMaxCount) ? canEnhanceColor : cannotEnhanceColor;
            }
        }

        /// <summary>
        /// 刷新背包界面
        /// </summary>
        public void RefreshInventoryView(bool isScrollToTop = false)
        {
            // The flag is stored before branching so that a deferred CoRefresh sees this call's
            // value.
            _refreshScrollTop = isScrollToTop;
            // StartCoroutine cannot run on an inactive object, so an inactive page rebuilds
            // immediately instead.
            if (!this.isActiveAndEnabled)
            {
                DoRefreshInventoryView(isScrollToTop);
                return;
            }
            _refreshScrollTop = isScrollToTop;
            // Because the rebuild is deferred one frame, several calls in the same frame each
            // start a coroutine, and all of them read the flag value written last.
            StartCoroutine(CoRefresh());
        }

        private IEnumerator CoRefresh()
        {
            // Waits one frame before reading the flag and rebuilding.
            yield return null;
            bool refreshScrollTop = _refreshScrollTop;
            DoRefreshInventoryView(refreshScrollTop);
        }

        private void DoRefreshInventoryView(bool isScrollToTop)
        {
            // 设置類型標題
            equipmentInventoryHolder.TitleText.text = MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.GetLocalizedText(Enum.GetName(typeof(InventoryTabType), selectedType));

            // 整理排序用数据
            displayList.Clear();
            // GetTargetItems has already filtered and sorted these.
            var sortedItems = GetTargetItems();
            if (sortedItems != null)
            {
                displayList.AddRange(sortedItems);
            }

            // 滚动视图中凑满默认数量
            if (displayList.Count < DEFAULT_RENDER_COUNT)
            {
                // Example: 5 matching items get 19 null entries appended, giving 24 slots; 30
                // items get none.
                for (int i = displayList.Count; i < DEFAULT_RENDER_COUNT; i++)
                {
                    // 添加空数据，用于填充滚动视图
                    displayList.Add(null);
                }
            }

            // Every slot uses the prefab's height as its cell size.
            float cellSize = scrollController.SlotPrefab.RectTransform.rect.height;

            // 计算选中索引（高亮和滚动会用到）
            int targetIndex = -1;
            // Index 0 always exists here because padding keeps at least DEFAULT_RENDER_COUNT
            // entries.
            if (isScrollToTop)
            {
                // 滚动到顶部时选中第一项; an empty list (all padding) selects nothing.
                targetIndex = displayList[0] != null ? 0 : -1;
            }
            else
            {
                // 不需要滚动到顶部时，优先选择当前 selectedData
                if (selectedData != null)
                {
                    // Finds the previous selection again by guid in the rebuilt list, so an item
                    // enhanced by one step without reaching its cap stays selected.
                    targetIndex = displayList.FindIndex(x => x != null && x.guid == selectedData.guid);
                }
                // 回退到第一个非空项
                if (targetIndex < 0)
                {
                    // If the previous item left the list, for example by reaching max level, falls
                    // back to the first real entry; only an all-padding list leaves -1.
                    targetIndex = displayList.FindIndex(x => x != null);
                }
            }

            // 设置数据时完成高亮/选中标记
            var dataList = new List<EnhancedScrollerSlotData>(displayList.Count);
            for (int i = 0; i < displayList.Count; i++)
            {
                DataObject item = displayList[i];
                // Only the chosen index is marked selected; IsHighlighted just separates real
                // entries from padding.
                bool isSelected = (i == targetIndex);
                var slotData = new EnhancedScrollerSlotData(item)
                {
                    CellSize = cellSize,
                    IsHighlighted = item != null,
                    IsSelected = isSelected
                };
                dataList.Add(slotData);
            }

            // Slot data goes to the scroller before the selection is applied to the info panels.
            scrollController.SetData(dataList, false);
            if (targetIndex >= 0)
            {
                var data = displayList[targetIndex];
                selectedData = data;
                // SetSelectedData redraws both panels and both price texts for the chosen entry.
                SetSelectedData(data);
                enhanceButtonIndicator.SetActive(true);
                enhanceMaxButtonIndicator.SetActive(true);
            }
            else
            {
                selectedData = null;
                // With nothing to select, both panels are drawn empty at level 0.
                selectedEquipmentInfoDrawer.Draw(null, RarityType.None, 0);
                enhancedEquipmentInfoDrawer.Draw(null, RarityType.None, 0);
                enhanceButtonIndicator.SetActive(false); // 没有可选中的项时，隐藏强化按钮指示器
                enhanceMaxButtonIndicator.SetActive(false); // 没有可选中的项时，隐藏强化到最高级按钮指示器
            }
        }

        /// <summary>
        /// Sorts the given list in place and returns the same list. Entries that are neither
        /// EquipmentData nor ArtifactData count as rarity 0 and level 0, so they sort after
        /// anything with higher values.
        /// </summary>
        public List<DataObject> SortInventoryView(List<DataObject> items)
        {
            switch (inventorySortType)
            {
                default:
                    items.Sort((a, b) =>
                    {
                        // 取得 item 對象的 rarity
                        int aRarity = 0, bRarity = 0;
                        int aLevel = 0, bLevel = 0;

                        switch (a)
                        {
                            case EquipmentData equipA:
                                aRarity = (int)equipA.rarity;
                                aLevel = equipA.level;
                                break;
                            case ArtifactData artifactA:
                                aRarity = (int)artifactA.rarity;
                                aLevel = artifactA.level;
                                break;
                        }

                        switch (b)
                        {
                            case EquipmentData equipB:
                                bRarity = (int)equipB.rarity;
                                bLevel = equipB.level;
                                break;
                            case ArtifactData artifactB:
                                bRarity = (int)artifactB.rarity;
                                bLevel = artifactB.level;
                                break;
                        }

                        // 先比较品阶，品阶相同时比较等级
                        if (aRarity != bRarity)
                        {
                            // Example: rarity value 3 at level 2 and rarity value 3 at level 5 put
                            // the level 5 item first, and rarity value 4 at level 1 comes before
                            // both.
                            return bRarity.CompareTo(aRarity); // 降序排列
                        }
                        return bLevel.CompareTo(aLevel); // 降序排列
                    });
                    break;
            }

            return items;
        }

        /// <summary>
        /// 获取强化目前类型的所对应的符文
        /// </summary>
        private List<DataObject> GetTargetItems()
        {
            // Builds a new list on each call, which the refresh then copies into displayList.
            List<DataObject> itemDataList = new List<DataObject>();
            // Artifacts are listed only when below max level and not equipped, while equipment is
            // filtered by slot and level alone.
            if (selectedType == InventoryTabType.Artifact)
            {
                // 拿取符文清單，元素要是 ArtifactData，且非最高等級且沒有被裝備的符文
                var items = equipmentInventory.GetAllRuntimeDataObjectsByType(typeof(ArtifactData));
                if (items != null)
                {
                    for (int i = 0; i < items.Count; i++)
                    {
                        var item = items[i];
                        if (item is ArtifactData artifactData && artifactData != null)
                        {
                            if (!artifactData.IsMaxLevel() && !artifactData.IsEquipped())
                            {
                                itemDataList.Add(artifactData);
                            }
                        }
                    }
                }
            }
            else
            {
                // Maps the tab to the equipment slot whose items are listed.
                var targetID = selectedType.ToEquipmentTypeTarget();
                var items = equipmentInventory.GetAllRuntimeDataObjectsByType(typeof(EquipmentData));
                if (items != null)
                {
                    for (int i = 0; i < items.Count; i++)
                    {
                        var item = items[i];
                        if (item is EquipmentData equipmentData && equipmentData != null)
                        {
                            if (equipmentData.targetEquipID == targetID && !equipmentData.IsMaxLevel())
                            {
                                itemDataList.Add(equipmentData);
                            }
                        }
                    }
                }
            }
            return SortInventoryView(itemDataList);
        }

        /// <summary>
        /// Unlocks the runtime clone only while its current score is below its max score.
        /// </summary>
        private void CheckMaxEnhanceAchievement()
        {
            // 检查是否达成“强化装备至最大等级”成就
            if (maxEnhanceAchievement != null)
            {
                var achievementData = maxEnhanceAchievement.runtimeClone as AchievementData;
                if (achievementData != null)
                {
                    if (achievementData.CurrentScore < achievementData.MaxScore)
                    {
                        achievementData.SetUnlocked();
                    }
                }
            }
        }

        /// <summary>
        /// Returns early for any rarity other than Legendary, then applies the same score check as
        /// CheckMaxEnhanceAchievement.
        /// </summary>
        private void ChcekMaxEnhanceLegendaryAchievement(IInventoryItemData itemData)
        {
            // 只有传奇装备才算达成“强化传奇装备至最大等级”成就
            if (itemData.GetRarity() != RarityType.Legendary)
            {
                return;
            }
            if (maxEnhanceLegendaryAchievement != null)
            {
                var achievementData = maxEnhanceLegendaryAchievement.runtimeClone as AchievementData;
                if (achievementData != null)
                {
                    if (achievementData.CurrentScore < achievementData.MaxScore)
                    {
                        achievementData.SetUnlocked();
                    }
                }
            }
        }

        private void CheckAllLegendaryMaxLevelAchievement()
        {
            if (_allLegendaryMaxLevelAchievement != null)
            {
                var achievementData = _allLegendaryMaxLevelAchievement.runtimeClone as AchievementData;
                if (achievementData != null)
                {
                    if (achievementData.CurrentScore < achievementData.MaxScore)
                    {
                        // Collects every equipment item currently worn in some slot.
                        var equippedDataList = equipmentInventory.GetAllRuntimeDataObjectsByType(typeof(EquipmentData)).Cast<EquipmentData>().Where(e => e.currentEquipped != EquipmentTypeTarget.None).ToList();
                        // Ring2 is folded into Ring, so two worn rings count as one covered
                        // position.
                        var equippedAll = equippedDataList.Select(e => e.currentEquipped == EquipmentTypeTarget.Ring2 ? EquipmentTypeTarget.Ring : e.currentEquipped).Distinct().Count();
                        // Counts positions the same way from the enum: every value except None,
                        // with Ring2 merged into Ring. An enum with Ring, Ring2 and four other
                        // non-None values gives 5.
                        var allPositionCount = Enum.GetValues(typeof(EquipmentTypeTarget)).Cast<EquipmentTypeTarget>().Select(t => t == EquipmentTypeTarget.Ring2 ? EquipmentTypeTarget.Ring : t).Distinct().Where(t => t != EquipmentTypeTarget.None).Count();
                        // Only when every position is covered are the worn items checked, and all
                        // of them, both rings included, must be Legendary and at max level.
                        if (equippedAll >= allPositionCount)
                        {
                            var isAllLegendaryMaxLevel = equippedDataList.All(item => item.rarity == RarityType.Legendary && item.IsMaxLevel());
                            if (isAllLegendaryMaxLevel)
                            {
                                achievementData.SetUnlocked();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 强化符文至最高等级按钮点击事件
        /// </summary>
        public void OnEnhanceToMaxButtonClicked()
        {
            if (selectedData == null)
            {
                return;
            }
            var itemData = selectedData as IInventoryItemData;
            if (itemData == null)
            {
                return;
            }

            // 已经满级那无法强化
            if (itemData.IsMaxLevel())
            {
                return;
            }

            // Example: level 3 with max level 8 runs 5 enhancements, provided the combined cost
            // check passes.
            var enhanceToMaxCount = itemData.GetMaxLevel() - itemData.GetLevel();
            if (!itemData.CheckCanEnhance(itemData.GetRarity(), enhanceToMaxCount))
            {
                return;
            }

            var popup = PopupManager.GetPopup(PopupType.EquipmentEnhanceResultPopup) as EquipmentEnhanceResultPopup;
            // Enhancement happens only when the result popup is found; without it, the view is
            // refreshed and the item is unchanged.
            if (popup != null)
            {
                for (int i = 0; i < enhanceToMaxCount; i++)
                {
                    // 执行强化
                    itemData.Enhance();
                }
                // 检查等级最大化的相关成就
                CheckMaxEnhanceAchievement();
                ChcekMaxEnhanceLegendaryAchievement(itemData);
                CheckAllLegendaryMaxLevelAchievement();

                // 显示强化结果弹窗
                popup.SetData(itemData);
                popup.Open();
            }
            // Rebuilds from the top; an item that reached its max level is filtered out of the
            // list.
            RefreshInventoryView(true);
        }

        /// <summary>
        /// 强化按钮点击事件
        /// </summary>
        public void OnEnhanceButtonClicked()
        {
            if (selectedData == null)
            {
                return;
            }
            var itemData = selectedData as IInventoryItemData;
            if (itemData == null)
            {
                return;
            }

            // 判断强化费用是否足够
            if (!itemData.CheckCanEnhance(itemData.GetRarity(), 1))
            {
                return;
            }

            // 执行强化
            itemData.Enhance();
            // Unlike the to-max handler, this enhancement is already applied even if the popup is
            // missing.
            var popup = PopupManager.GetPopup(PopupType.EquipmentEnhanceResultPopup) as EquipmentEnhanceResultPopup;
            if (popup != null)
            {
                popup.SetData(itemData);
                popup.Open();
                // An item that just reached its cap drops out of the filtered list, so the view
                // restarts from the top.
                if (itemData.IsMaxLevel())
                {
                    // 检查等级最大化的相关成就
                    CheckMaxEnhanceAchievement();
                    ChcekMaxEnhanceLegendaryAchievement(itemData);
                    CheckAllLegendaryMaxLevelAchievement();

                    RefreshInventoryView(true);
                }
                else
                {
                    // Redraws the panels with the new level; the list refresh then finds the same
                    // item again by guid.
                    SetSelectedData(selectedData);
                    // When the page is active this rebuild runs a frame later, so the index found
                    // below comes from the list built by the previous refresh.
                    RefreshInventoryView(false);

                    // 捲動到當前選中的項目
                    int targetIndex = displayList.FindIndex(x => x != null && x.guid == selectedData.guid);
                    if (targetIndex >= 0)
                    {
                        scrollController.ScrollTo(targetIndex);
                    }
                }
            }
        }

        /// <summary>
        /// 点击切换排序方式
        /// </summary>
        public void OnSortButtonClicked()
        {
            // Advances to the next mode and wraps around; a current mode missing from the list
            // gives IndexOf -1 and so picks the first entry.
            var index = (sortTypeList.IndexOf(inventorySortType) + 1) % sortTypeList.Count;
            inventorySortType = sortTypeList[index];
            RefreshInventoryView(true);
        }

        /// <summary>
        /// Any selection that is not a slot with data, including a null object, clears the
        /// selection and hides both button indicators.
        /// </summary>
        private void OnEventSystemSelectEvent(GameObject selectedObject)
        {
            InventoryBaseItemInfo infoUI = null;
            if (selectedObject != null)
            {
                infoUI = selectedObject.GetComponent<InventoryBaseItemInfo>();
            }
            
            // Selecting a real slot shows its details and removes its new-item marker.
            if (infoUI != null && infoUI.Data != null)
            {
                var dataObject = infoUI.Data as DataObject;
                if (dataObject != null)
                {
                    SetSelectedData(dataObject);
                    // 移除小红点
                    MMSingleton<NewItemStateManager>.Instance.RemoveNewItemIcon(dataObject);
                    enhanceButtonIndicator.SetActive(true);
                    enhanceMaxButtonIndicator.SetActive(true);
                }
            }
            else
            {
                selectedData = null;
                selectedEquipmentInfoDrawer.Draw(null, RarityType.None, 0);
                enhancedEquipmentInfoDrawer.Draw(null, RarityType.None, 0);
                enhanceButtonIndicator.SetActive(false);
                enhanceMaxButtonIndicator.SetActive(false);
            }
        }
    }
}
