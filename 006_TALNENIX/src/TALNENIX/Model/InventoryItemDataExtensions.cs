/*
 * Compares inventory items by guid and tolerates nulls. IsSameAs and HasSameGuid use the same
 * rule: two nulls are equal, a single null is not, and otherwise the GetGuid results are compared.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using Welnoria;
using Welnoria.Attributes;
using MoreMountains.InventoryEngine;
using R3;
using Object = UnityEngine.Object;


namespace TALNENIX.Model
{
    public static class InventoryItemDataExtensions
    {
        /// <summary>
        /// Extension methods can be called on a null receiver, so these checks work without
        /// throwing.
        /// </summary>
        public static bool IsSameAs(this IInventoryItemData left, IInventoryItemData right)
        {
            if (left == null && right == null) return true;
            if (left == null || right == null) return false;

            return left.GetGuid() == right.GetGuid();
        }

        /// <summary>
        /// The operand is typed as the interface, so == here compares references only.
        /// </summary>
        public static bool IsNull(this IInventoryItemData item) => item == null;
        public static bool IsNotNull(this IInventoryItemData item) => item != null;
        
        public static bool HasSameGuid(this IInventoryItemData left, IInventoryItemData right)
        {
            if (left == null && right == null) return true;
            if (left == null || right == null) return false;
            return left.GetGuid() == right.GetGuid();
        }
        
    }
}
