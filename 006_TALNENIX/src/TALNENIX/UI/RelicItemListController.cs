/*
 * Ties a relic list to the adventure-mode update event: while enabled, each update calls Draw,
 * which looks up the list view on the same GameObject when it is not assigned.
 */
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(RelicItemListView))]
    public class RelicItemListController : MonoBehaviour
    {
        public RelicItemListView relicItemListView;
        
        public void Draw()
        {
            if (!relicItemListView) relicItemListView = GetComponent<RelicItemListView>();
            if (!relicItemListView) return;
        }

        protected virtual void OnUpdate()
        {
            Draw();
        }

        protected void OnEnable()
        {
            AdventureModeUpdateEvent.Register(OnUpdate);
        }

        protected void OnDisable()
        {
            AdventureModeUpdateEvent.Unregister(OnUpdate);
        }
    }
}
