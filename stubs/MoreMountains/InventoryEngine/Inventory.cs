// Stand-in for MoreMountains.InventoryEngine's Inventory, InventoryItem, InventorySlot and
// MMInventoryEvent: an array of item copies with quantities, searched by item ID, grown on demand;
// content changes are announced through the event manager.
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.InventoryEngine
{
    public partial class InventoryItem : ScriptableObject
    {
        public string ItemID;
        public int Quantity = 1;
        public int MaximumStack = 1;

        public virtual InventoryItem Copy() => Instantiate(this);
    }

    public partial class InventorySlot : MonoBehaviour { }

    public enum MMInventoryEventType { ContentChanged }

    public partial struct MMInventoryEvent
    {
        public MMInventoryEventType InventoryEventType;
        public InventorySlot Slot;
        public string TargetInventoryName;
        public InventoryItem EventItem;
        public int Quantity;
        public int Index;
        public string PlayerID;

        public static void Trigger(MMInventoryEventType eventType, InventorySlot slot, string targetInventoryName, InventoryItem eventItem, int quantity, int index, string playerID) =>
            MMEventManager.TriggerEvent(new MMInventoryEvent
            {
                InventoryEventType = eventType, Slot = slot, TargetInventoryName = targetInventoryName, EventItem = eventItem,
                Quantity = quantity, Index = index, PlayerID = playerID,
            });
    }

    public partial class Inventory : MonoBehaviour
    {
        public string PlayerID = "Player1";
        public InventoryItem[] Content = new InventoryItem[0];

        public int NumberOfFilledSlots
        {
            get
            {
                int count = 0;
                foreach (var item in Content) if (item != null) count++;
                return count;
            }
        }

        /// <summary>The indexes of the slots holding an item with this ID.</summary>
        public virtual List<int> InventoryContains(string searchedItemID)
        {
            var list = new List<int>();
            for (int i = 0; i < Content.Length; i++)
                if (Content[i] != null && Content[i].ItemID == searchedItemID) list.Add(i);
            return list;
        }

        public virtual void ResizeArray(int newSize) => System.Array.Resize(ref Content, newSize);

        /// <summary>Puts a copy of the item with the quantity in the first empty slot; false when none is empty.</summary>
        protected virtual bool AddItemToArray(InventoryItem itemToAdd, int quantity)
        {
            for (int i = 0; i < Content.Length; i++)
            {
                if (Content[i] != null) continue;
                Content[i] = itemToAdd.Copy();
                Content[i].Quantity = quantity;
                return true;
            }
            return false;
        }

        /// <summary>
        /// This stub never adds to an existing stack, so MaximumStack is ignored, and it grows
        /// Content by one slot when every slot is filled. The Inventory Engine's AddItem instead
        /// fills matching stacks up to MaximumStack first and returns false when no room is left.
        /// </summary>
        public virtual bool AddItem(InventoryItem itemToAdd, int quantity)
        {
            if (itemToAdd == null) return false;
            if (NumberOfFilledSlots >= Content.Length) ResizeArray(Content.Length + 1);
            bool added = AddItemToArray(itemToAdd, quantity);
            MMInventoryEvent.Trigger(MMInventoryEventType.ContentChanged, null, name, null, 0, 0, PlayerID);
            return added;
        }
    }
}
