/*
 * Lets the player pick an unequipped artifact and place it into a chosen slot of a piece of
 * equipment. The caller first passes in the equipment and slot through SetSelectedEquipment.
 * OnShow then builds a grid of unequipped artifacts, sorted by rarity and then level and padded
 * with empty cells. Selections from the event-system selection stream go to SetSelected, which
 * previews the artifact in the slot's stat panel and shows or hides the equip button. Equipping
 * advances two achievement counters, raises EquipmentInfoHUD.AritfactChanged, clears the selection
 * and rebuilds the grid.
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
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class ArtifactEquipSubPage : BaseSubPage
    {
        /// <summary>
        /// Current sort mode; every value falls into the same rarity-then-level ordering in
        /// SortInventoryView.
        /// </summary>
        [SerializeField] InventorySortType inventorySortType = InventorySortType.SortByRarity;
        /// <summary>
        /// Modes the sort button cycles through in order; the list must not be empty, because
        /// OnSortButtonClicked takes the next index modulo its count.
        /// </summary>
        [SerializeField] List<InventorySortType> sortTypeList = new List<InventorySortType>
        {
            InventorySortType.SortByRarity,
        };
        [SerializeField] private AchievementData equipArtifactAchievement;
        [SerializeField] private AchievementData equipLegendaryArtifactsAchievement;
        [SerializeField] private DataLibrary artifactInventory;
        [SerializeField] private DataLibrary equipmentInventory;
        [SerializeField] private InventoryTabType selectedType;
        [SerializeField] private ArtifactData selectedData = null;
        /// <summary>
        /// Equipment whose artifact slot is being filled; it is set by SetSelectedEquipment and,
        /// together with selectedData, must be non-null before equipping does anything.
        /// </summary>
        [SerializeField] private EquipmentData equipmentData = null;
        [SerializeField] private EquipmentInfoHUD selectedEquipmentInfoDrawer;
        [SerializeField] private GameObject equipButton;
        [SerializeField] private EnhancedGridScrollController scrollController;
        /// <summary>
        /// Minimum number of grid cells; shorter inventories are padded with null entries up to
        /// this count.
        /// </summary>
        private readonly int DEFAULT_RENDER_COUNT = 45;
        /// <summary>
        /// Rows currently handed to the scroller, real artifacts first and then null padding; it is
        /// also the set whose new-item markers are removed on hide.
        /// </summary>
        private List<ArtifactData> displayList = new List<ArtifactData>();
        
        //================================================================
        public static Action AlchemyButtonClicked;
        public static Action NewArtifactCountChanged;
        
        //================================================================
        public override SubPageType Type => SubPageType.ArtifactEquip;
        protected override void Awake()
        {
            base.Awake();
        }

        private IDisposable _onSelectSubscription;

        private void OnEnable()
        {
            ArtifactEvent.Register(OnArtifactEvent);
            // AddTo also ties the subscription to this component's lifetime, while OnDisable
            // disposes it early so each enable starts a fresh one.
            _onSelectSubscription = MMPersistentSingleton<EventSystemSelecterManager>.Instance.Selected
                .Subscribe(x => OnEventSystemSelect(x))
                .AddTo(this);
        }

        private void OnDisable()
        {
            ArtifactEvent.Unregister(OnArtifactEvent);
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
            // Only when isOpen is set are the new-item markers of every listed artifact, null
            // padding included, passed to NewItemStateManager for removal.
            if (isOpen)
                MMSingleton<NewItemStateManager>.Instance.RemoveNewItemIcons(displayList);
        }

        public void SetSelected(ArtifactData data)
        {
            selectedData = data;
            
            // With nothing selected, the slot's stat panel is redrawn from its own data, so the
            // preview of a previously selected artifact is replaced.
            if (selectedData == null)
            {
                equipButton.SetActive(false);
                    
                if (selectedEquipmentInfoDrawer)
                {
                    var artifactStat = selectedEquipmentInfoDrawer.GetOrCreateArtifactStatInfo(selectedEquipmentInfoDrawer.SelectedArtifactSlotIndex);
                    if (artifactStat != null)
                        artifactStat.Draw(artifactStat.Data);
                }
            }
            else
            {
                if (selectedEquipmentInfoDrawer)
                {
                    var artifactStat = selectedEquipmentInfoDrawer.GetOrCreateArtifactStatInfo(selectedEquipmentInfoDrawer.SelectedArtifactSlotIndex);
                    if (artifactStat != null)
                        artifactStat.Draw(selectedData);
                }

                // An artifact that is already equipped can be previewed, but the equip button
                // stays hidden for it.
                if (selectedData.IsEquipped())
                {
                    equipButton.SetActive(false);
                }
                else
                {
                    equipButton.SetActive(true);
                }
            }
        }
        
        public void SetSelectedEquipment(EquipmentData data, int selectedSlotIndex)
        {
            equipmentData = data;
            
            if (selectedEquipmentInfoDrawer)
            {
                // The slot index is set after Draw and the highlight is kept afterwards, so
                // SetSelected and OnEquipButtonClicked later read SelectedArtifactSlotIndex for
                // this slot.
                selectedEquipmentInfoDrawer.Draw(data, RarityType.None, 0);
                selectedEquipmentInfoDrawer.SetSelectedSlotIndex(selectedSlotIndex);
                selectedEquipmentInfoDrawer.KeepSlotHighlighted();
            }
        }
        
        public void SelectType(InventoryTabType type)
        {
            selectedType = type;
            RefreshInventoryView(true);
        }
        
        public void RefreshInventoryView(bool isScrollToTop = false)
        {
            // Equipped artifacts are filtered out before sorting, so the grid lists only artifacts
            // that are free to equip.
            var artifacts = artifactInventory.GetAllRuntimeDataObjectsByType(typeof(ArtifactData)).Cast<ArtifactData>().ToList();
            var items = SortInventoryView(
                artifacts.Where(x => x.IsEquipped() == false).ToList());
            
            displayList.Clear();
            displayList.AddRange(items);
            
            // Worked example: 12 free artifacts get 33 null rows added, giving 45 cells; 60
            // artifacts get no padding and all 60 are shown.
            if (displayList.Count < DEFAULT_RENDER_COUNT)
            {
                for (int i = displayList.Count; i < DEFAULT_RENDER_COUNT; i++)
                {
                    displayList.Add(null);
                }
            }

            if (selectedEquipmentInfoDrawer != null)
            {
                selectedEquipmentInfoDrawer.Draw(equipmentData, RarityType.None);
            }

            var cellSize = scrollController.SlotPrefab.RectTransform.rect.height;
            scrollController.SetData(displayList.Select((x,index) =>
            {
                var IsSelected = false;
                // On scroll-to-top the first cell is marked selected whatever selectedData holds,
                // and with an empty inventory that cell is a null placeholder; otherwise the
                // selection is matched by guid, so it follows the artifact after re-sorting.
                if (isScrollToTop)
                {
                    if (index == 0)
                        IsSelected = true;
                }
                else
                {
                    if (x != null && selectedData != null)
                        IsSelected = x.guid == selectedData.guid;
                }
                
                // IsHighlighted comes from the artifact's equipped state, and null placeholder
                // rows get false.
                return new EnhancedScrollerSlotData(x)
                {
                    CellSize = cellSize,
                    IsHighlighted = x?.IsEquipped() ?? false,
                    IsSelected = IsSelected
                };
            }));
        }
        
        /// <summary>
        /// Returns a new list ordered by rarity, highest enum value first, then by level, highest
        /// first; LINQ ordering is stable, so artifacts tied on both keys keep their inventory
        /// order.
        /// </summary>
        public List<ArtifactData> SortInventoryView(List<ArtifactData> artifacts)
        {
            switch (inventorySortType)
            {
                default:
                    artifacts = artifacts
                        .OrderByDescending(x => x.rarity)
                        .ThenByDescending(x => x.level)
                        .ToList();
                    break;
            }
            return artifacts;
        }

        public void OnEquipButtonClicked()
        {
            // Both an artifact and a target equipment are needed; without either, the click does
            // nothing.
            if (selectedData == null || equipmentData == null)
                return;

            // The slot index is read from the info drawer, so SetSelectedEquipment must have set
            // it beforehand.
            selectedData.Equip(equipmentData, selectedEquipmentInfoDrawer.SelectedArtifactSlotIndex);
            if (equipArtifactAchievement != null)
            {
                var clone = equipArtifactAchievement.runtimeClone as AchievementData;
                // Each equip adds one point to the achievement's runtime clone until it reaches
                // MaxScore; for example, 4 of 5 becomes 5, and further equips leave it at 5.
                if (clone != null && clone.CurrentScore < clone.MaxScore)
                {
                    clone.SetProgress(clone.CurrentScore + 1);
                }
            }

            // Legendary artifacts also advance the second achievement, under the same cap.
            if (selectedData.rarity == RarityType.Legendary && equipLegendaryArtifactsAchievement != null)
            {
                var clone = equipLegendaryArtifactsAchievement.runtimeClone as AchievementData;
                if (clone != null && clone.CurrentScore < clone.MaxScore)
                {
                    clone.SetProgress(clone.CurrentScore + 1);
                }
            }
            
            EquipmentInfoHUD.AritfactChanged?.Invoke(equipmentData, selectedEquipmentInfoDrawer.SelectedArtifactSlotIndex);

            if (selectedEquipmentInfoDrawer != null)
            {
                selectedEquipmentInfoDrawer.Draw(equipmentData, RarityType.None, 0);
            }

            // The selection is cleared before the rebuild, and the rebuild runs without
            // scroll-to-top, so no cell is marked selected and the newly equipped artifact drops
            // out of the list.
            SetSelected(null);
            RefreshInventoryView();
        }

        public void OnBackButtonClicked()
        {
            // Raises the same change event as equipping, with the current equipment and slot
            // index, so listeners redraw when the page is left.
            EquipmentInfoHUD.AritfactChanged?.Invoke(equipmentData, selectedEquipmentInfoDrawer.SelectedArtifactSlotIndex);
        }
        
        public void OnSortButtonClicked()
        {
            // IndexOf returns -1 for a mode that is not in the list, and the next index then lands
            // on 0; with the single default entry, the mode stays SortByRarity because (0 + 1) % 1
            // is 0.
            int currentIndex = sortTypeList.IndexOf(inventorySortType);
            int nextIndex = (currentIndex + 1) % sortTypeList.Count;
            inventorySortType = sortTypeList[nextIndex];
            RefreshInventoryView(true);
        }
        
        /// <summary>
        /// A null object, or an object without an ArtifactInfo that carries data, clears the
        /// selection; an ArtifactInfo whose data is not an ArtifactData leaves the current
        /// selection unchanged.
        /// </summary>
        private void OnEventSystemSelect(GameObject selectedObject)
        {
            if (selectedObject == null)
            {
                SetSelected(null);
                return;
            }

            var view = selectedObject.GetComponent<ArtifactInfo>();
            if (view != null && view.Data != null)
            {
                if (view.Data is ArtifactData data)
                {
                    SetSelected(data);
                    // Selecting an artifact also clears its new-item marker.
                    MMSingleton<NewItemStateManager>.Instance.RemoveNewItemIcon(data);
                }
            }
            else
            {
                SetSelected(null);
            }
        }
        
        private void OnArtifactEvent(ArtifactEventTypes eventType, ArtifactData newArtifact, ArtifactData oldArtifact)
        {
        }

        /// <summary>
        /// Reads the stored count of new artifacts from local storage, or 0 when nothing is saved.
        /// </summary>
        public int GetNewArtifactCount()
        {
            return MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get<int>(
                LocalSaveKey.ARTIFACT_NEW_COUNT, 0);
        }
    }
}
