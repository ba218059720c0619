/*
 * Scrolls a list whose cells are SkillUnlockInfoHolderSlot views that each contain child slots.
 * Cell creation selects any child whose data is marked selected, and selecting a
 * SkillUnlockInfoSlot scrolls to its parent holder's DataIndex through the base ScrollTo.
 */
using System.Linq;
using TALNENIX.Manager;
using EnhancedUI.EnhancedScroller;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;


namespace TALNENIX.UI {
    #region EnhancedScrollController
    [RequireComponent(typeof(EnhancedScroller))]
    public class SkillUnlockInfoHolderScrollController : EnhancedScrollController
    {
        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
   
            SkillUnlockInfoHolderSlot slotView = scroller.GetCellView(slotPrefab) as SkillUnlockInfoHolderSlot;
            slotView.name = "Cell " + dataIndex.ToString();

            EnhancedScrollerSlotData slotData = dataIndex < dataList.Count ? dataList[dataIndex] : 
                                              new EnhancedScrollerSlotData(dataIndex);
            
            slotData.DataIndex = dataIndex;

            slotView.SetScrollController(this);
            slotView.SetData(slotData);

            // scroll 의 selection을 위해 slot 이 row에 있기에 확인필요
            foreach(var col in slotView.SlotList) {
                // Selection is tracked per child in SlotList, so each selected child's GameObject
                // goes to the selection manager.
                if(col.Data.IsSelected) {
                    var go = col.gameObject;
                    MMPersistentSingleton<EventSystemSelecterManager>.Instance.Select(go);
                    D.Log($"SkillUnlockInfoHolderScrollController: Select Index {col.DataIndex}");

                }
            }

            

            return slotView;
        }

        protected override void OnEventSystemSelect(GameObject selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            // Only objects carrying a SkillUnlockInfoSlot react, and the scroll target is the
            // holder that owns it; there is no IsResizing check here, but ScrollTo itself defers
            // during a resize.
            var slot = selectedObject.MMGetComponentNoAlloc<SkillUnlockInfoSlot>();
            if (slot != null)
            {
                ScrollTo(slot.ParentSlot.DataIndex);
            }
        }

    }


    #endregion
}
