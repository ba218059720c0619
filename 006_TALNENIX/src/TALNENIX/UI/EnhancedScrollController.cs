/*
 * Feeds an EnhancedScroller from a list of slot data and keeps the scroll position following the
 * EventSystem selection. Awake makes this component the scroller's delegate, so the scroller asks
 * it for cell counts, sizes and views; SetData indexes the items, fills in default cell sizes and
 * reloads the scroller. When the selection manager reports a selected object, the slot behind it
 * is scrolled to the middle of the view, and scroll requests made before the scroller is ready or
 * while it is resizing are retried once on the next frame.
 */
using System;
using System.Collections.Generic;
using TALNENIX.Manager;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using Dradaria;
using MoreMountains.Tools;
using R3;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace TALNENIX.UI 
{
    #region EnhancedScrollController
    [RequireComponent(typeof(EnhancedScroller))]
    [RequireComponent(typeof(CanvasGroup))]
    public class EnhancedScrollController : MonoBehaviour , IEnhancedScrollerDelegate
    {
        [SerializeField]
        protected CanvasGroup             canvasGroup;

        [SerializeField]
        protected EnhancedScroller        scroller;

        [SerializeField]
        protected EnhancedScrollerSlot    slotPrefab;

        public        CanvasGroup CanvasGroup
        { 
            get 
            { 
                if (canvasGroup == null)
                {
                    canvasGroup = GetComponent<CanvasGroup>();
                }
                return canvasGroup;
            } 
        }
        public EnhancedScroller Scroller 
        { 
            get 
            { 
                if (scroller == null)
                {
                    scroller = GetComponent<EnhancedScroller>();
                }
                return scroller;
            } 
        }

        public EnhancedScrollerSlot SlotPrefab 
        {
            get
            {
                return slotPrefab;
            }
        }

        /// <summary>
        /// True only while SetData temporarily enlarges the scroller; scroll requests are deferred
        /// and selection reactions ignored while it is set.
        /// </summary>
        public bool IsResizing { get; protected set; } = false;
        /// <summary>
        /// Holds the slot data the scroller reads; it may be the very list passed to SetData, so
        /// outside changes to that list show up here.
        /// </summary>
        protected List<EnhancedScrollerSlotData> dataList = new List<EnhancedScrollerSlotData>();
        private IDisposable _onSelectSubscription;

        #region UnityEvents

        private void Awake()
        {

            if (scroller == null)
            {
                scroller = GetComponent<EnhancedScroller>();
            }
            
            if (scroller != null)
            {
                // The scroller queries its Delegate for cell counts, sizes and views, so this link
                // is what connects it to dataList.
                scroller.Delegate = this;
            }
        }
        
        /// <summary>
        /// Subscribes to the selection manager's Selected stream on each enable; OnDisable disposes
        /// it, and AddTo also ends it when this component is destroyed.
        /// </summary>
        private void OnEnable()
        {
            // R3을 사용하여 선택된 오브젝트의 변경사항 구독
            _onSelectSubscription = MMPersistentSingleton<EventSystemSelecterManager>.Instance.Selected
                .Subscribe(x => OnEventSystemSelect(x))
                .AddTo(this);
        }
        

        private void OnDisable()
        {
            _onSelectSubscription?.Dispose();

        }
        #endregion UnityEvents

        /// <summary>
        /// Normalizes any sequence for the IList overload: null clears the list and reloads empty,
        /// lists pass straight through, and other sequences are copied into a new List first.
        /// </summary>
        public void SetData(IEnumerable<EnhancedScrollerSlotData> data, bool isResize = false)
        {
            if (data == null)
            {
                dataList = new List<EnhancedScrollerSlotData>();
                if (scroller != null)
                {
                    scroller.ReloadData(0);
                }
                return;
            }
            
            if (data is IList<EnhancedScrollerSlotData> list)
            {
                SetData(list, isResize);
                return;
            }
            
            var temp = new List<EnhancedScrollerSlotData>(data);
            SetData(temp, isResize);
        }
        /// <summary>
        /// Assigns the data, stamps each item's DataIndex, fills missing cell sizes and reloads.
        /// Because it is async void, callers cannot await it, and with isResize the final reload
        /// happens a frame later.
        /// </summary>
        public async void SetData(IList<EnhancedScrollerSlotData> data,  bool isResize = false)
        {
            // Handle null data
            if (data == null)
            {
                dataList = new List<EnhancedScrollerSlotData>();
                if (scroller != null)
                {
                    scroller.ReloadData(0);
                }
                return;
            }
            
            // Reuse the given list if it is a List, otherwise create a new one with the correct capacity
            dataList = data as List<EnhancedScrollerSlotData> ?? 
                      new List<EnhancedScrollerSlotData>(data.Count);
            
            // Copy the items only if the given data is not a List
            if (!(data is List<EnhancedScrollerSlotData>))
            {
                // Non-List inputs such as arrays are copied item by item into a list presized to
                // data.Count.
                for (int i = 0; i < data.Count; i++)
                {
                    dataList.Add(data[i]);
                }
            }
            
            // Track the selected index
            int selectedIndex = -1;
            // Cell height comes from the slot prefab's RectTransform; without a prefab it is 0 and
            // no defaults are applied.
            float defaultCellSize = slotPrefab != null ? slotPrefab.RectTransform.rect.height : 0f;

            // Set data indices and track selected item
            for (int i = 0; i < dataList.Count; i++)
            {
                var item = dataList[i];
                // After this loop each item's DataIndex matches its position in dataList.
                item.DataIndex = i;
                // CellSize가 설정되지 않은 경우 프리팹의 높이 사용
                if (item.CellSize == 0 && defaultCellSize > 0)
                {
                    // Example: with a 120-unit prefab, items whose CellSize is 0 become 120, while
                    // items with a set size keep it.
                    item.CellSize = defaultCellSize;
                }
                if (selectedIndex < 0 && item.IsSelected)
                {
                    selectedIndex = i;
                }
            }
            
            // Reload the scroller data if available
            if (scroller == null)
            {
                // Without a scroller the data is stored and indexed, but nothing is reloaded.
                return;
            }
            
            // Keep the current scroll position if the selected item is not the first one
            float keepPos = (selectedIndex <= 0) ? 0f : scroller.NormalizedScrollPosition;
            
            // keepPos is 0, the top, when nothing or only item 0 is selected, and otherwise the
            // current normalized position. With isResize the scroller's height is raised to 10000
            // while IsResizing is set and one reload runs, then the original size is restored
            // after UniTask.DelayFrame(0).
            if (isResize)
            {
                RectTransform scrollerRect = scroller.GetComponent<RectTransform>();
                Vector2 size = scrollerRect.sizeDelta;
                scrollerRect.sizeDelta = new Vector2(size.x, 10000);
                
                IsResizing = true;
                scroller.ReloadData(keepPos);
                await UniTask.DelayFrame(0, PlayerLoopTiming.Update);
                scrollerRect.sizeDelta = size;
                IsResizing = false;
            }
            
            // Runs in both cases, so a resize reloads twice, the second time at the restored size.
            scroller.ReloadData(keepPos);
        }

        #region EnhancedScrollerDelegate Implementation
        #region EnhancedScrollerDelegate Implementation
        
        /// <summary>
        /// Gets the number of cells to display
        /// </summary>
        /// <param name="scroller">The scroller requesting the data</param>
        /// <returns>The number of cells</returns>
        public virtual int GetNumberOfCells(EnhancedScroller scroller)
        {
            return dataList.Count;
        }
        
        /// <summary>
        /// Gets the size of a cell at the specified data index
        /// </summary>
        /// <param name="scroller">The scroller requesting the data</param>
        /// <param name="dataIndex">The data index</param>
        /// <returns>The size of the cell</returns>
        public virtual float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            if (dataIndex < 0 || dataIndex >= dataList.Count)
            {
                D.LogError($"Invalid data index: {dataIndex}");
                return 100f; // Default cell size as fallback
            }
            
            // CellSize was filled by SetData, so an item still at 0 here had no prefab height to
            // copy.
            return dataList[dataIndex].CellSize;
        }
        
        /// <summary>
        /// Gets the cell view for the specified data index and cell index
        /// </summary>
        /// <param name="scroller">The scroller requesting the cell</param>
        /// <param name="dataIndex">The data index</param>
        /// <param name="cellIndex">The cell index (position in the scroller)</param>
        /// <returns>The cell view</returns>
        public virtual EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            EnhancedScrollerSlot slotView = scroller.GetCellView(slotPrefab) as EnhancedScrollerSlot;
            slotView.name = "Cell " + dataIndex.ToString();

            // An index past dataList gets a fresh slot data object with that index instead of
            // failing.
            EnhancedScrollerSlotData slotData = dataIndex < dataList.Count ? dataList[dataIndex] : 
                                               new EnhancedScrollerSlotData(dataIndex);
            
            // Ensure data index is set correctly
            slotData.DataIndex = dataIndex;

            slotView.SetScrollController(this);
            slotView.SetData(slotData);

            // A selected item hands its GameObject to the selection manager as its view is
            // created, which can in turn reach OnEventSystemSelect through the Selected
            // subscription.
            if(slotData.IsSelected) {
                var go = slotView.gameObject;
                D.Log($"EnhancedScrollController: Select Index {slotData.DataIndex} ");
                MMPersistentSingleton<EventSystemSelecterManager>.Instance.Select(go);
            }

            return slotView;
        }
        #endregion EnhancedScrollerDelegate Implementation

        #endregion EnhancedScrollerDelegate Implementation

        public virtual EnhancedScrollerSlot GetSlot(int dataIndex) 
        {
            // Returns null when the scroller returns no view for this index or the view is not an
            // EnhancedScrollerSlot.
            return scroller.GetCellViewAtDataIndex(dataIndex) as EnhancedScrollerSlot;
        }

        private bool IsScrollerReady()
        {
            if (scroller == null) return false;
            if (scroller.ScrollRect == null) return false;
            if (scroller.Container == null) return false;
            // An empty list also counts as not ready, so scrolls requested before data arrives are
            // deferred.
            if (dataList == null || dataList.Count == 0) return false;
            return true;
        }

        private async UniTaskVoid DelayScrollToNextFrame(int dataIndex)
        {
            await UniTask.NextFrame();

            // Rechecks readiness and range after one frame; a request that still fails is dropped,
            // not retried again.
            if (IsScrollerReady() && dataIndex >= 0 && dataIndex < dataList.Count)
            {
                scroller.JumpToDataIndex(dataIndex, 0.5f, 0.5f, true, EnhancedScroller.TweenType.immediate);
            }
        }

        public virtual void ScrollTo(int dataIndex)
        {
            if (dataIndex < 0 || dataIndex >= dataList.Count)
            {
                return;
            }

            if (!IsScrollerReady() || IsResizing)
            {
                DelayScrollToNextFrame(dataIndex).Forget();
                return;
            }
            
            // Offsets of 0.5 for both scroller and cell line up the cell's centre with the
            // viewport's centre, and the immediate tween jumps without animation.
            scroller.JumpToDataIndex(dataIndex, 0.5f, 0.5f, true, EnhancedScroller.TweenType.immediate);
        }

        protected virtual void OnEventSystemSelect(GameObject selectedObject) 
        {
            if(selectedObject == null) {
                return;
            }
            
            // Ignore selection changes during resizing
            if (IsResizing) {
                return;
            }
            var slotInfo = selectedObject.MMGetComponentNoAlloc<EnhancedScrollerSlot>();
            // A column slot inside a row resolves to its ParentSlot, so the scroll targets the
            // parent's DataIndex.
            if(slotInfo != null && slotInfo.ParentSlot != null) {
                slotInfo = slotInfo.ParentSlot;
            }
            if(slotInfo != null) 
            {
                ScrollTo(slotInfo.DataIndex);
            }
        }
    }
    #endregion EnhancedScrollController
}
