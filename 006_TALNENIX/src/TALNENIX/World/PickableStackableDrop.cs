/*
 * Base for drops that carry a numeric amount and a visual size. SetAmount stores the amount, shows
 * only the child object mapped to the given LootSizeType and redraws through OnDraw.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class PickableStackableDrop : PickableDrop
    {
        [SerializeField] private float _amount;

        public float Amount => _amount;

        [System.Serializable]
        public class GameObjectByLootSize
        {
            public LootSizeType Size;
            public GameObject GameObject;
        }
        public List<GameObjectByLootSize> GameObjectByLootSizes;

        public void SetAmount(LootSizeType size, float amount)
        {
            _amount = amount;
            
            // Each listed object of another size is deactivated; entries that share the size are
            // all shown, and if none matches, all of them are hidden.
            foreach (var item in GameObjectByLootSizes)
            {
                if (size == item.Size)
                {
                    item.GameObject.SetActive(true);
                }
                else
                {
                    item.GameObject.SetActive(false);
                }
            }

            // Redraw runs after the amount is stored, so a subclass's OnDraw sees the new value.
            OnDraw();
        }
    }

}
