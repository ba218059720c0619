using System.Collections.Generic;

namespace TALNENIX.UI
{
    /// <summary>
    /// One cell of an EnhancedScrollController: its index, size, highlight and selection, and the
    /// item it shows. A grid row is built over the whole list and starts at its DataIndex.
    /// </summary>
    public class EnhancedScrollerSlotData
    {
        public int DataIndex { get; set; }
        public float CellSize { get; set; }
        public bool IsHighlighted { get; set; }
        public bool IsSelected { get; set; }
        public object Payload { get; set; }
        public List<EnhancedScrollerSlotData> Group { get; }

        public EnhancedScrollerSlotData(object payload)
        {
            Payload = payload;
        }

        public EnhancedScrollerSlotData(int dataIndex)
        {
            DataIndex = dataIndex;
        }

        public EnhancedScrollerSlotData(int startIndex, List<EnhancedScrollerSlotData> group)
        {
            DataIndex = startIndex;
            Group = group;
        }

        public EnhancedScrollerSlotData(int index, object payload, float cellSize, bool isHighlighted, bool isSelected)
        {
            DataIndex = index;
            Payload = payload;
            CellSize = cellSize;
            IsHighlighted = isHighlighted;
            IsSelected = isSelected;
        }
    }
}
