/*
 * Overrides inventory insertion so that an added item first tops up an existing stack that still
 * has room and otherwise goes into new slots. When every slot is filled, the slot array grows by
 * one instead of refusing the item. Overflow past a stack's limit and quantities larger than
 * MaximumStack are handled by calling AddItem recursively. Each successful path raises a
 * ContentChanged inventory event.
 */
using MoreMountains.InventoryEngine;
using Dradaria;

namespace TALNENIX.Model
{
    public class EquipmentInventory : Inventory
    {
        public override bool AddItem (InventoryItem itemToAdd, int quantity)
        {
            if (itemToAdd == null)
            {
                D.Warn (name + " : The item you want to add to the inventory is null");
                return false;
            }

            // Only the first matching stack below its limit receives the quantity: with
            // MaximumStack 10 and a stack of 7, adding 5 makes 12, the stack is clamped to 10, and
            // the extra 2 go through AddItem again.
            if (InventoryContains (itemToAdd.ItemID) is { Count: > 0 } &&
                itemToAdd.MaximumStack > 1)
            {
                for (int i = 0; i < InventoryContains (itemToAdd.ItemID).Count; i++)
                {
                    if (Content [InventoryContains (itemToAdd.ItemID) [i]].Quantity <
                        itemToAdd.MaximumStack)
                    {
                        Content [InventoryContains (itemToAdd.ItemID) [i]].Quantity += quantity;
                        if (Content [InventoryContains (itemToAdd.ItemID) [i]].Quantity >
                            Content [InventoryContains (itemToAdd.ItemID) [i]].MaximumStack)
                        {
                            var extraQuantity =
                                Content [InventoryContains (itemToAdd.ItemID) [i]].Quantity -
                                Content [InventoryContains (itemToAdd.ItemID) [i]].MaximumStack;
                            Content [InventoryContains (itemToAdd.ItemID) [i]].Quantity =
                                Content [InventoryContains (itemToAdd.ItemID) [i]].MaximumStack;
                            AddItem (itemToAdd, extraQuantity);
                        }

                        MMInventoryEvent.Trigger (MMInventoryEventType.ContentChanged, null, name, null, 0, 0,
                            PlayerID);
                        return true;
                    }
                }
            }

            
            if (NumberOfFilledSlots >= Content.Length)
            {
                ResizeArray (Content.Length + 1);
            }

            // Quantities above MaximumStack are split into full-stack recursive calls before the
            // remainder is placed, so 25 with a limit of 10 becomes 10, 10, then 5.
            while (quantity > 0)
            {
                if (quantity > itemToAdd.MaximumStack)
                {
                    AddItem (itemToAdd, itemToAdd.MaximumStack);
                    quantity -= itemToAdd.MaximumStack;
                }
                else
                {
                    if (NumberOfFilledSlots >= Content.Length)
                    {
                        ResizeArray (Content.Length + 1);
                    }
                    AddItemToArray (itemToAdd, quantity);
                    quantity = 0;
                }
            }

            MMInventoryEvent.Trigger (MMInventoryEventType.ContentChanged, null, name, null, 0, 0, PlayerID);
            return true;
        }
        
        
    }
}
