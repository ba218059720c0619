/*
 * Rebuilds the curse and shine rows from scratch on each UpdateView call. Every existing row is
 * destroyed, then one prefab instance is made per wrapper that has a curse asset and is placed
 * under the curse or shine container by its isCurse flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.UI
{
    public class CurseItemListView : MonoBehaviour
    {
        public Transform containerForCurse;
        public Transform containerForShine;
        public CurseItemController curseItemPrefab;
        
        protected List<CurseItemController> _curseItems = new List<CurseItemController>();

        public virtual void UpdateView(List<CurseItemDataWrapper> curses, bool isCurse = true)
        {
            foreach (var curseItem in _curseItems)
            {
                // Unity destroys the objects at frame end, but the list is cleared right away, so
                // only the newly built rows are tracked.
                Destroy(curseItem.gameObject);
            }
            _curseItems.Clear();
            
            foreach (var curse in curses)
            {
                DrawCurseItem(curse);
            }

            // When isCurse is false, every row is switched to shine after it has been drawn, and
            // redraws its shine side.
            if (!isCurse)
            {
                foreach (var curse in _curseItems)
                {
                    curse.ChangeIsCurse(isCurse);
                }
            }
        }

        protected virtual void DrawCurseItem(CurseItemDataWrapper curseData)
        {
            // Wrappers without a curse asset get no row and are not tracked.
            if (curseData.curse)
            {
                var item = Instantiate(curseItemPrefab, curseData.isCurse ? containerForCurse : containerForShine);
                item.Initialization(curseData);
                _curseItems.Add(item);
            }
        }
    }
}
