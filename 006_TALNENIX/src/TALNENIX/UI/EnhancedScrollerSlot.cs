using EnhancedUI.EnhancedScroller;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// A cell view of an EnhancedScrollController. SetData hands the payload to the card on the
    /// same object (an item card or a leaderboard row) and shows the highlight for highlighted
    /// data; an empty cell stays selectable but shows no item icon.
    /// </summary>
    public class EnhancedScrollerSlot : EnhancedScrollerCellView
    {
        [SerializeField] private GameObject highlight;

        private RectTransform _rectTransform;
        protected EnhancedScrollController scrollController;

        public RectTransform RectTransform => _rectTransform != null ? _rectTransform : (_rectTransform = GetComponent<RectTransform>());
        public EnhancedScrollerSlotData Data { get; protected set; }
        public int DataIndex => Data != null ? Data.DataIndex : -1;

        /// <summary>
        /// Set on the column slots of a row, so a selected column scrolls to its row.
        /// </summary>
        public EnhancedScrollerSlot ParentSlot { get; set; }

        public void SetScrollController(EnhancedScrollController controller)
        {
            scrollController = controller;
        }

        public virtual void SetData(EnhancedScrollerSlotData data)
        {
            Data = data;
            if (highlight != null)
            {
                highlight.SetActive(data.IsHighlighted);
            }

            var itemInfo = GetComponent<InventoryBaseItemInfo>();
            if (itemInfo != null)
            {
                var item = data.Payload as IInventoryItemData;
                itemInfo.SetUp(item, item != null ? item.GetLevel() : 0);
                if (itemInfo.ItemIcon != null)
                {
                    itemInfo.ItemIcon.enabled = item != null;
                }
            }

            var rankingInfo = GetComponent<LeaderboardRankingInfo>();
            if (rankingInfo != null)
            {
                rankingInfo.SetUp(data.Payload as LeaderboardEntry);
            }
        }
    }
}
