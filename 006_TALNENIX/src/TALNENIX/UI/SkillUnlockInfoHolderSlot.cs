using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// A row of skill unlock cards. Its payload names a list and where the row starts in it; slot i
    /// shows entry DataStartIndex + i, or nothing past the end. A selected row selects its first slot.
    /// </summary>
    public class SkillUnlockInfoHolderSlot : EnhancedScrollerSlot
    {
        [SerializeField] private List<SkillUnlockInfoSlot> slotList = new List<SkillUnlockInfoSlot>();

        public List<SkillUnlockInfoSlot> SlotList => slotList;

        public override void SetData(EnhancedScrollerSlotData data)
        {
            base.SetData(data);
            var holder = data.Payload as SkillUnlockInfoHolderData;
            for (int i = 0; i < slotList.Count; i++)
            {
                int index = holder != null ? holder.DataStartIndex + i : i;
                object skill = holder != null && index < holder.DataList.Count ? holder.DataList[index] : null;
                slotList[i].ParentSlot = this;
                slotList[i].SetData(new EnhancedScrollerSlotData(index, skill, data.CellSize, skill != null, data.IsSelected && i == 0));
            }
        }
    }
}
