/*
 * Replaces the spawned skill items with one item per wrapper that carries a skill asset. Earlier
 * items are destroyed and the list is cleared on each call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.UI
{
    public class SkillItemListView : MonoBehaviour
    {
        public Transform container;
        public SkillItemController skillItemPrefab;
        public int numOfSkillSlots = 10;

        protected List<SkillItemController> _skillItems = new List<SkillItemController>();

        public virtual void UpdateView(List<SkillItemDataWrapper> skills)
        {
            foreach (var skillItemController in _skillItems)
            {
                Destroy(skillItemController.gameObject);
            }
            _skillItems.Clear();

            foreach (var skillData in skills)
            {
                DrawSkillItem(skillData);
            }

            // Runs numOfSkillSlots minus the entry count times: 6 times for 10 slots and 4
            // entries, and 0 times when the entries reach or exceed the slot count.
            for (var i = 0; i < numOfSkillSlots - skills.Count; i++)
            {
                DrawSkillItem(null);
            }
        }

        protected virtual void DrawSkillItem(SkillItemDataWrapper skillData)
        {
            // Null wrappers, and wrappers without an asset, spawn nothing and are not tracked.
            if (skillData == null)
                return;
            
            if(skillData.heroSkillData == null)
                return;
            
            var skillItem = Instantiate(skillItemPrefab, container);
            skillItem.Initialization(skillData != null ? skillData.heroSkillData : null);

            _skillItems.Add(skillItem);
        }
    }
}
