/*
 * Rebuilds the relic rows on every UpdateView call: existing row objects are destroyed and the
 * tracking list is emptied, then one prefab instance per wrapper with a relic asset is created
 * under the container and given the relic and its node.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.UI
{
    public class RelicItemListView : MonoBehaviour
    {
        public Transform container;
        public RelicItemController relicItemPrefab;
        
        protected List<RelicItemController> _relicItems = new List<RelicItemController>();

        public virtual void UpdateView(List<RelicItemDataWrapper> relics)
        {
            foreach (var relicItem in _relicItems)
            {
                Destroy(relicItem.gameObject);
            }
            _relicItems.Clear();
            
            foreach (var relic in relics)
            {
                DrawRelicItem(relic);
            }
        }

        protected virtual void DrawRelicItem(RelicItemDataWrapper relicData)
        {
            if (relicData.relic)
            {
                var item = Instantiate(relicItemPrefab, container);
                item.Initialization(relicData.relic, relicData.currentNode);
                _relicItems.Add(item);
            }
        }
    }
}
