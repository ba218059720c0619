/*
 * Keeps a curse list component tied to the adventure-mode update event: while enabled it listens
 * for updates, and each update calls Draw, which resolves the list view from the same GameObject.
 * CheckIsCurse decides whether a curse still holds by counting battle nodes in the progress path
 * after the point it was applied.
 */
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(CurseItemListView))]
    public class CurseItemListController : MonoBehaviour
    {
        public CurseItemListView curseItemListView;
        
        public void Draw()
        {
            if (!curseItemListView) curseItemListView = GetComponent<CurseItemListView>();
            if (!curseItemListView) return;
        }

        public void UpdateCurseToShine()
        {
            if (!curseItemListView) curseItemListView = GetComponent<CurseItemListView>();
            if (!curseItemListView) return;
        }
        
        /// <summary>
        /// Counts path ids greater than cursedAt whose node is Normal, Elite or Boss; e.g. path
        /// 1,3,5,7 with cursedAt 3 and battles at 5 and 7 gives 2, so a curse needing 3 battles
        /// stays a curse and one needing 2 becomes shine.
        /// </summary>
        protected virtual bool CheckIsCurse(AdventureModeMap map, AdventureModeCurse curseData, int cursedAt)
        {
            var count = 0;
            foreach (var id in map.progressPath)
            {
                if (cursedAt >= id) continue;

                switch (map.GetNode(id).mapNodeData.type)
                {
                    case AdventureModeMapType.Normal:
                    case AdventureModeMapType.Elite:
                    case AdventureModeMapType.Boss:
                        count++;
                        break;
                }
            }
            
            return count < curseData.needBattleCountForShine;
        }
        
        protected virtual void OnUpdate()
        {
            Draw();
        }

        protected void OnEnable()
        {
            // Registering here and unregistering in OnDisable means a disabled list receives no
            // updates.
            AdventureModeUpdateEvent.Register(OnUpdate);
        }

        protected void OnDisable()
        {
            AdventureModeUpdateEvent.Unregister(OnUpdate);
        }
    }
}
