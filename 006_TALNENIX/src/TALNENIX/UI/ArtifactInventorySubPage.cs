/*
 * Shows the player's unequipped artifacts in a grid, with details of the selected one in an
 * ArtifactInfoHUD and a tab badge driven by the stored count of new artifacts. While the object is
 * active, each grid rebuild is deferred by one frame through a coroutine; when it is inactive, the
 * rebuild runs at once. The scroll-to-top flag is kept in a field that the deferred run reads when
 * it fires. Selection comes from the event-system selection stream and goes through SetSelected,
 * which redraws the detail panel and the badge, and artifact events refresh the badge when the new
 * status changes.
 */
using System;
using System.Collections;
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
    public class ArtifactInventorySubPage : BaseSubPage
    {
        [SerializeField] InventorySortType inventorySortType = InventorySortType.SortByRarity;
        [SerializeField] List<InventorySortType> sortTypeList = new List<InventorySortType>
        {
            InventorySortType.SortByRarity,
        };
        [SerializeField] private DataLibrary artifactInventory;
        [SerializeField] private ArtifactInfoHUD selectedArtifactInfoDrawer;
        [SerializeField] private ArtifactData selectedData = null;
        [SerializeField] private GameObject equipButton;
        [SerializeField] private GameObject detachButton;
        [SerializeField] private GameObject newTabIcon;
        /// <summary>
        /// Minimum number of grid cells; any shortfall is filled with null rows after sorting.
        /// </summary>
        private readonly int DEFAULT_RENDER_COUNT = 45;
        [SerializeField] private EnhancedGridScrollController scrollController;
        private List<ArtifactData> displayList = new List<ArtifactData>();

        //========================================================================
        public static Action AlchemyButtonClicked;
        public static Action NewArtifactCountChanged;
        
        //========================================================================
        public override SubPageType Type => SubPageType.ArtifactInventory;
        
        //========================================================================
        protected override void Awake()
        {
            base.Awake();
        }

        private IDisposable _onSelectSubscription;
        /// <summary>
        /// Scroll-to-top request for the pending deferred rebuild; the value stored by the latest
        /// call to RefreshInventoryView is the one used.
        /// </summary>
        private bool _refreshScrollTop;

        private void OnEnable()
        {
            ArtifactEvent.Register(OnArtifactEvent);
            _onSelectSubscription = MMPersistentSingleton<EventSystemSelecterManager>.Instance.Selected
                .Subscribe(x => OnEventSystemSelect(x))
                .AddTo(this);

            // Each enable queues a rebuild for the next frame, and that rebuild reads whatever
            // scroll-to-top flag is stored at that moment.
            if (isActiveAndEnabled)
                StartCoroutine(CoRefresh());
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

            if (selectedData != null)
            {
                selectedArtifactInfoDrawer.Draw(selectedData, RarityType.None, 0);
            }
        }

        public override void OnHide()
        {
            base.OnHide();
            // Only when isOpen is set are the new-item markers of every listed row removed, null
            // padding included.
            if (isOpen)
                MMSingleton<NewItemStateManager>.Instance.RemoveNewItemIcons(displayList);
        }

        public void SetSelected(ArtifactData data)
        {
            selectedData = data;

            // The badge is re-evaluated on every selection change and shown only while the stored
            // new-artifact count is above 0.
            if (newTabIcon != null)
                newTabIcon.SetActive(GetNewArtifactCount() > 0);
            
            if (selectedData == null)
            {
                // Clearing the selection hides the detail panel instead of drawing an empty one.
                selectedArtifactInfoDrawer.Hide();
            }
            else
            {
                selectedArtifactInfoDrawer.Draw(selectedData, RarityType.None);
            }
        }

        public void RefreshInventoryView(bool isScrollToTop = false)
        {
            _refreshScrollTop = isScrollToTop;
            // Unity does not start coroutines on an inactive object, so an inactive page is
            // rebuilt immediately instead.
            if (!isActiveAndEnabled)
            {
                DoRefreshInventoryView(isScrollToTop);
                return;
            }
            // Each active call starts its own coroutine, and calls made in the same frame all read
            // the flag stored by the last one; for example, RefreshInventoryView(true) followed by
            // RefreshInventoryView(false) rebuilds twice without scrolling to the top.
            StartCoroutine(CoRefresh());
        }

        private IEnumerator CoRefresh()
        {
            yield return null;
            var snapshotScrollTop = _refreshScrollTop;
            DoRefreshInventoryView(snapshotScrollTop);
        }

        private void DoRefreshInventoryView(bool isScrollToTop)
        {
            List<DataObject> dataset = artifactInventory.GetAllRuntimeDataObjectsByType(typeof(ArtifactData));
            displayList.Clear();
            
            // A null dataset leaves the list empty, and padding then turns it into 45 null rows.
            if (dataset != null)
            {
                foreach (var item in dataset)
                {
                    if (item is ArtifactData artifact && !artifact.IsEquipped())
                    {
                        displayList.Add(artifact);
                    }
                }
            }
                
            // Sorting runs before padding, so the added null rows come after every artifact.
            displayList = SortInventoryView(displayList);
            
            if (displayList.Count < DEFAULT_RENDER_COUNT)
            {
                for (int i = displayList.Count; i < DEFAULT_RENDER_COUNT; i++)
                {
                    displayList.Add(null);
                }
            }

            float cellSize = scrollController.SlotPrefab.RectTransform.rect.height;
            var newData = new List<EnhancedScrollerSlotData>(displayList.Count);
            for (int i = 0; i < displayList.Count; i++)
            {
                var x = displayList[i];
                // On scroll-to-top only the first cell is marked selected; otherwise the cell
                // whose guid matches selectedData is, so the selection follows the artifact after
                // re-sorting.
                bool isSelected = false;
                if (isScrollToTop)
                {
                    if (i == 0) isSelected = true;
                }
                else
                {
                    if (x != null && selectedData != null)
                        isSelected = x.guid == selectedData.guid;
                }

                // Every real artifact row is highlighted here and only null padding is not;
                // DataIndex records the row's position in displayList.
                var slotData = new EnhancedScrollerSlotData(x)
                {
                    DataIndex = i,
                    CellSize = cellSize,
                    IsHighlighted = x != null,
                    IsSelected = isSelected
                };

                newData.Add(slotData);
            }

            scrollController.SetData(newData, false);
        }

        public List<ArtifactData> SortInventoryView(List<ArtifactData> artifacts)
        {
            switch (inventorySortType)
            {
                default:
                    // Sorts in place and returns the same list: nulls last, then the higher rarity
                    // enum value first, then the higher level first. List.Sort is not stable, so
                    // artifacts equal on rarity and level may swap order between rebuilds.
                    artifacts.Sort((a, b) =>
                    {
                        if (a == null && b == null)
                            return 0;

                        if (a == null)
                            return 1;

                        if (b == null)
                            return -1;

                        if (a.rarity != b.rarity)
                            return ((int)b.rarity).CompareTo((int)a.rarity);

                        return b.level.CompareTo(a.level);
                    });
                    break;
            }
            return artifacts;
        }

        public void OnEquipButtonClicked()
        {
            // The local variable shadows the field; the artifact comes from the detail panel's
            // data and reaches the field through SetSelected.
            var selectedData = selectedArtifactInfoDrawer.Data as ArtifactData;
            if (selectedData == null)
                return;

            SetSelected(selectedData);
            RefreshInventoryView(false);
        }
        
        public void OnDetachButtonClicked()
        {
            var selectedData = selectedArtifactInfoDrawer.Data as ArtifactData;
            if (selectedData == null)
                return;
            
            SetSelected(selectedData);
            RefreshInventoryView(false);
        }

        public void OnAlchemyButtonClicked()
        {
            AlchemyButtonClicked?.Invoke();
        }

        public void OnSortButtonClicked()
        {
            // Uses the same cycling as the equip page: a mode missing from the list maps to index
            // 0, and the list must not be empty.
            int currentIndex = sortTypeList.IndexOf(inventorySortType);
            int nextIndex = (currentIndex + 1) % sortTypeList.Count;
            inventorySortType = sortTypeList[nextIndex];
            RefreshInventoryView(true);
        }
        
        /// <summary>
        /// A null object, or one lacking an ArtifactInfo with data, clears the selection; data that
        /// is not an ArtifactData leaves the selection as it is.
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
            switch (eventType)
            {
                case ArtifactEventTypes.NewStatusChanged:
                {
                    // Reads the same stored counter as GetNewArtifactCount to show or hide the
                    // badge.
                    if (newTabIcon != null)
                        newTabIcon.SetActive(MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get(LocalSaveKey.ARTIFACT_NEW_COUNT, 0) > 0);
                    break;
                }
            }
        }
        
        public int GetNewArtifactCount()
        {
            return MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get<int>(
                LocalSaveKey.ARTIFACT_NEW_COUNT, 0);
        }
    }
}
