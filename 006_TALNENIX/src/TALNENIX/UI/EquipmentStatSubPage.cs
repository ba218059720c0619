using System;
using TALNENIX.Common;
using TALNENIX.Model;
using Welnoria;
using Dradaria.Extensions;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// Stats page of the equipment tab: one tab per slot, and the item equipped in the chosen slot.
    /// The change button hands the slot and its item to the inventory page through EquipmentChanged.
    /// </summary>
    public class EquipmentStatSubPage : BaseSubPage
    {
        [SerializeField] private DataLibrary equipmentInventory;
        [SerializeField] private EquipmentInfoHUD selectedEquipmentInfoDrawer;
        [SerializeField] private InventoryTabType selectedType = InventoryTabType.Weapon;
        [SerializeField] private EquipmentData selectedData;

        /// <summary>
        /// Static, like the inventory page's event; the data is the item now in the slot, or null.
        /// </summary>
        public static Action<InventoryTabType, EquipmentData> EquipmentChanged;

        public override SubPageType Type => SubPageType.EquipmentStats;

        protected override void Awake()
        {
            base.Awake();
            foreach (var tab in GetComponentsInChildren<EquipmentMenuTabButton>(true))
            {
                tab.OnSelectAction += x => SelectType(x.Type);
            }
        }

        /// <summary>
        /// Re-reads the slot, so equipping or detaching elsewhere shows when the page comes back.
        /// </summary>
        public override void OnShow()
        {
            base.OnShow();
            SelectType(selectedType);
        }

        public void SelectType(InventoryTabType type)
        {
            selectedType = type;
            var target = type.ToEquipmentTypeTarget();
            var equipped = equipmentInventory == null ? null : EquipmentData.GetCurrentEquipped(target, equipmentInventory);
            SetSelected(equipped);
        }

        public void SetSelected(EquipmentData data)
        {
            selectedData = data;
            selectedEquipmentInfoDrawer.Draw(selectedData);
        }

        /// <summary>
        /// Button handler (scene): opens the inventory of the chosen slot.
        /// </summary>
        public void OnChangeButtonClicked()
        {
            EquipmentChanged?.Invoke(selectedType, selectedData);
        }
    }
}
