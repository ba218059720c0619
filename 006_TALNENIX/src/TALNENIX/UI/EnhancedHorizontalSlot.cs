using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// One grid row: column slots are clones of the template, made up to the column count. Column
    /// i shows item DataIndex + i of the row's list, or an empty cell past its end.
    /// </summary>
    public class EnhancedHorizontalSlot : EnhancedScrollerSlot
    {
        [SerializeField] private EnhancedScrollerSlot columnTemplate;
        [SerializeField] private Transform columnRoot;

        private readonly List<EnhancedScrollerSlot> columns = new List<EnhancedScrollerSlot>();

        public IReadOnlyList<EnhancedScrollerSlot> Columns => columns;

        public void SetColumnCount(int count)
        {
            columnTemplate.gameObject.SetActive(false);
            while (columns.Count < count)
            {
                var column = Instantiate(columnTemplate, columnRoot);
                column.ParentSlot = this;
                columns.Add(column);
            }
            for (int i = 0; i < columns.Count; i++)
            {
                columns[i].gameObject.SetActive(i < count);
            }
        }

        public override void SetData(EnhancedScrollerSlotData data)
        {
            base.SetData(data);
            for (int i = 0; i < columns.Count; i++)
            {
                int index = data.DataIndex + i;
                bool inList = data.Group != null && index < data.Group.Count;
                columns[i].SetData(inList ? data.Group[index] : new EnhancedScrollerSlotData(index));
            }
        }
    }
}
