/*
 * Lays a flat slot list out as a grid by making each scroller cell one row of ColumnCount slots.
 * The scroller's data index here is a row index, so cell counts, names, group data and scroll
 * targets convert between item indices and rows by multiplying or dividing by ColumnCount.
 * Changing the column count reloads the current data through SetData.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Manager;
using Cysharp.Threading.Tasks;
using EnhancedUI.EnhancedScroller;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;


namespace TALNENIX.UI {
    #region EnhancedScrollController

    public class EnhancedGridScrollController : EnhancedScrollController
    {

        [SerializeField]
        protected int _columnCount;

        public int ColumnCount
        {
            get
            {
                return _columnCount;
            }
        }

        public void SetColumnCount(int count)
        {
            _columnCount = count;

            SetData(dataList);
        }

        public override int GetNumberOfCells(EnhancedScroller scroller)
        {
            // Rows are rounded up so a partial last row still gets a cell: 7 items in 3 columns
            // give ceil(7 / 3) = 3 rows.
            return Mathf.CeilToInt((float)dataList.Count / (float)ColumnCount);

        }

        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            EnhancedHorizontalSlot slotView = scroller.GetCellView(slotPrefab) as EnhancedHorizontalSlot;
            // dataIndex is the row, so with 3 columns row 2 is named Cell 6 to 8 and its group
            // data starts at item 6.
            slotView.name = "Cell " + (dataIndex * ColumnCount).ToString() + " to " + ((dataIndex * ColumnCount) + ColumnCount - 1).ToString();
            EnhancedScrollerSlotData groupdata = new EnhancedScrollerSlotData(dataIndex * ColumnCount, dataList);

            slotView.SetScrollController(this);
            slotView.SetColumnCount(ColumnCount);
            slotView.SetData(groupdata);

            // scroll 의 selection을 위해 slot 이 row에 있기에 확인필요
            foreach(var col in slotView.Columns) {
                // Selection lives on individual columns, so each selected column in the row hands
                // its GameObject to the selection manager.
                if(col.Data.IsSelected) {
                    var go = col.gameObject;
                    D.Log($"EnhancedGridScrollController: Select Index {col.DataIndex}");
                    MMPersistentSingleton<EventSystemSelecterManager>.Instance.Select(go);
                }
            }
            
            return slotView;
        }

        /// <summary>
        /// Takes a row index and returns that row's column slots, or an empty list when the
        /// scroller returns no row view for it.
        /// </summary>
        public List<EnhancedScrollerSlot> GetFirstRow(int dataIndex)
        {
            EnhancedHorizontalSlot slotView = scroller.GetCellViewAtDataIndex(dataIndex) as EnhancedHorizontalSlot;
            if (slotView == null) return new List<EnhancedScrollerSlot>();

            return slotView.Columns.ToList();
        }
        
        public override void ScrollTo(int dataIndex)
        {
            if (dataIndex < 0 || dataIndex >= dataList.Count)
            {
                return;
            }
            
            // Calculate the actual row index from data index
            int rowIndex = dataIndex / ColumnCount;
            
            // Item indices become rows first, so item 7 with 3 columns targets row 2; while the
            // scroller is incomplete or resizing, the jump is retried once on the next frame.
            if (Scroller == null || Scroller.ScrollRect == null || Scroller.Container == null || IsResizing)
            {
                DelayScrollToRowNextFrame(rowIndex).Forget();
                return;
            }
            
            scroller.JumpToDataIndex(rowIndex, 0.5f, 0.5f, true, EnhancedScroller.TweenType.immediate);
        }
        
        private async UniTaskVoid DelayScrollToRowNextFrame(int rowIndex)
        {
            await UniTask.NextFrame();
            
            // The retry only checks that the scroller parts exist; if they are still missing, the
            // request is dropped.
            if (Scroller != null && Scroller.ScrollRect != null && Scroller.Container != null)
            {
                scroller.JumpToDataIndex(rowIndex, 0.5f, 0.5f, true, EnhancedScroller.TweenType.immediate);
            }
        }
    }


    #endregion
}
