// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): a virtualized list. ReloadData asks
// the delegate for the cell count and sizes, lays the cells end to end (no spacing or padding) and
// asks it for views of the cells that fall inside the scroller's rect at the scroll position; views
// that scroll out are deactivated and handed back by GetCellView for reuse with the same prefab.
// Setting the delegate reloads at the next Update. Jumps are immediate; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public partial interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public partial class EnhancedScrollerCellView : MonoBehaviour
    {
        [NonSerialized] internal EnhancedScrollerCellView prefab;
        [NonSerialized] internal int dataIndex = -1;
    }

    [RequireComponent(typeof(ScrollRect))]
    public partial class EnhancedScroller : MonoBehaviour
    {
        public enum ScrollDirectionEnum { Vertical, Horizontal }
        public enum CellViewPositionEnum { Before, After }
        public enum TweenType { immediate }

        public ScrollDirectionEnum scrollDirection;

        [NonSerialized] IEnhancedScrollerDelegate scrollerDelegate;
        [NonSerialized] bool reloadPending;
        [NonSerialized] ScrollRect scrollRect;
        [NonSerialized] RectTransform container;
        [NonSerialized] float scrollPosition;
        [NonSerialized] readonly List<float> sizes = new List<float>();
        [NonSerialized] readonly List<float> offsets = new List<float>();
        [NonSerialized] readonly List<EnhancedScrollerCellView> activeViews = new List<EnhancedScrollerCellView>();
        [NonSerialized] readonly List<EnhancedScrollerCellView> recycledViews = new List<EnhancedScrollerCellView>();

        public IEnhancedScrollerDelegate Delegate
        {
            get => scrollerDelegate;
            set
            {
                scrollerDelegate = value;
                reloadPending = true;
            }
        }

        public ScrollRect ScrollRect => scrollRect;

        /// <summary>The object the cell views are parented to: the scroll rect's content.</summary>
        public RectTransform Container => container;

        public float ScrollSize => Mathf.Max(0f, ContentSize - ViewportSize);

        public float ScrollPosition
        {
            get => scrollPosition;
            set
            {
                scrollPosition = Mathf.Clamp(value, 0f, ScrollSize);
                RefreshActiveCells();
            }
        }

        public float NormalizedScrollPosition => ScrollSize > 0f ? scrollPosition / ScrollSize : 0f;

        float ContentSize => offsets.Count == 0 ? 0f : offsets[offsets.Count - 1] + sizes[sizes.Count - 1];

        float ViewportSize
        {
            get
            {
                if (!(transform is RectTransform rt)) return 0f;
                var size = rt.rect.size;
                return scrollDirection == ScrollDirectionEnum.Vertical ? size.y : size.x;
            }
        }

        void Awake()
        {
            scrollRect = GetComponent<ScrollRect>();
            if (scrollRect != null && scrollRect.content == null)
            {
                var go = new GameObject("Container", typeof(RectTransform));
                go.transform.SetParent(transform, false);
                scrollRect.content = (RectTransform)go.transform;
            }
            container = scrollRect != null ? scrollRect.content : null;
        }

        void Update()
        {
            if (reloadPending) ReloadData();
        }

        public void ReloadData(float scrollPositionFactor = 0f)
        {
            reloadPending = false;
            foreach (var view in activeViews) Recycle(view);
            activeViews.Clear();
            sizes.Clear();
            offsets.Clear();
            int count = scrollerDelegate?.GetNumberOfCells(this) ?? 0;
            float offset = 0f;
            for (int i = 0; i < count; i++)
            {
                float size = scrollerDelegate.GetCellViewSize(this, i);
                offsets.Add(offset);
                sizes.Add(size);
                offset += size;
            }
            ScrollPosition = scrollPositionFactor * ScrollSize;
        }

        /// <summary>A deactivated view made from this prefab if there is one, else a new copy of it.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            // Recycled views are matched by prefab reference here; the real scroller matches them
            // by the cell view's cellIdentifier string, so two prefabs with the same identifier
            // can share views there but not in this stub.
            var view = recycledViews.Find(v => v != null && v.prefab == cellPrefab);
            if (view != null)
            {
                recycledViews.Remove(view);
                return view;
            }
            view = Instantiate(cellPrefab, container != null ? container : transform);
            view.prefab = cellPrefab;
            return view;
        }

        public EnhancedScrollerCellView GetCellViewAtDataIndex(int dataIndex) => activeViews.Find(v => v != null && v.dataIndex == dataIndex);

        public float GetScrollPositionForDataIndex(int dataIndex, CellViewPositionEnum insertPosition)
        {
            if (dataIndex < 0 || dataIndex >= offsets.Count) return 0f;
            return offsets[dataIndex] + (insertPosition == CellViewPositionEnum.After ? sizes[dataIndex] : 0f);
        }

        /// <summary>Puts the point cellOffset (0..1) of the cell at the point scrollerOffset (0..1) of the scroller's rect.</summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f, bool useSpacing = true, TweenType tweenType = TweenType.immediate)
        {
            if (dataIndex < 0 || dataIndex >= offsets.Count) return;
            // useSpacing has no effect in this stub, which has no spacing; the real scroller adds
            // its spacing to the offset when useSpacing is true.
            ScrollPosition = offsets[dataIndex] + cellOffset * sizes[dataIndex] - scrollerOffset * ViewportSize;
        }

        public void SetScrollPositionImmediately(float scrollPosition) => ScrollPosition = scrollPosition;

        void RefreshActiveCells()
        {
            if (offsets.Count == 0) return;
            float start = scrollPosition, end = scrollPosition + ViewportSize;
            for (int i = activeViews.Count - 1; i >= 0; i--)
            {
                var view = activeViews[i];
                if (view == null || !IsVisible(view.dataIndex, start, end))
                {
                    if (view != null) Recycle(view);
                    activeViews.RemoveAt(i);
                }
            }
            for (int i = 0; i < offsets.Count; i++)
            {
                if (!IsVisible(i, start, end) || GetCellViewAtDataIndex(i) != null) continue;
                // dataIndex and cellIndex are always equal here because this stub has no looping;
                // the real scroller passes different values when looping is on.
                var view = scrollerDelegate.GetCellView(this, i, i);
                if (view == null) continue;
                view.dataIndex = i;
                // Views are only parented and activated, not positioned or sized; the real
                // scroller places them in its container with a layout group.
                if (container != null && view.transform.parent != container) view.transform.SetParent(container, false);
                view.gameObject.SetActive(true);
                activeViews.Add(view);
            }
        }

        bool IsVisible(int index, float start, float end) =>
            index >= 0 && index < offsets.Count && offsets[index] + sizes[index] > start && (offsets[index] < end || offsets[index] <= start);

        void Recycle(EnhancedScrollerCellView view)
        {
            view.dataIndex = -1;
            view.gameObject.SetActive(false);
            recycledViews.Add(view);
        }
    }
}
