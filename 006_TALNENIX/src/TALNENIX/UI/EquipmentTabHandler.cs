/*
 * Passes equipment and artifact change notifications between the equipment tab's sub-pages,
 * switching among the stat, inventory and artifact-equip pages. OnEnable attaches handlers to
 * static events on EquipmentStatSubPage, EquipmentInventorySubPage and EquipmentInfoHUD, and
 * OnDisable detaches them, so only an enabled tab reacts. Each handler reads the base class's
 * selectedSubPageType and looks up the other page in subPageDict. It sets that page to the changed
 * item's tab type and data, then calls ShowSelectedSubPage with it.
 */
using System;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using Dradaria.Extensions;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TALNENIX.UI
{
    public class EquipmentTabHandler : VillageMenuTabHandler
    {
        public override VillageMenuTabType Type => VillageMenuTabType.Equipment;
        protected override void Awake()
        {
            base.Awake();
        }
        protected override void OnEnable()
        {
            base.OnEnable();

            EquipmentStatSubPage.EquipmentChanged += OnEquipmetChanged;
            EquipmentInventorySubPage.EquipmentChanged += OnEquipmetChanged;

            EquipmentInfoHUD.AritfactChanged += OnArtifactChanged;

            // Reset on every enable, so reopening the tab starts on the stat page no matter which
            // page was open when it closed.
            selectedSubPageType = SubPageType.EquipmentStats;

            ShowSelectedSubPage(selectedSubPageType);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // These removals must mirror the subscriptions in OnEnable. The events are static, so
            // a handler left attached would keep running while this tab is disabled.
            EquipmentStatSubPage.EquipmentChanged -= OnEquipmetChanged;
            EquipmentInventorySubPage.EquipmentChanged -= OnEquipmetChanged;

            EquipmentInfoHUD.AritfactChanged -= OnArtifactChanged;
        }

        /// <summary>
        /// Switches between the stat and inventory pages. From the stat page, the inventory page
        /// takes the item's tab type, marks the item as equipped and clears its selection. The
        /// inventory page is then shown even if subPageDict has no entry for it. From the inventory
        /// page, the stat page selects the item, and it is shown only when it was found. On any
        /// other current page the event does nothing.
        /// </summary>
        private void OnEquipmetChanged(InventoryTabType type, EquipmentData equipmentData)
        {
            switch (selectedSubPageType)
            {
                case SubPageType.EquipmentStats:
                    {
                        if (subPageDict.TryGetValue(SubPageType.EquipmentInventory, out ISubPage subPage))
                        {
                            if (subPage is EquipmentInventorySubPage equipmentInventorySubPage)
                            {
                                equipmentInventorySubPage.SelectType(type);
                                equipmentInventorySubPage.SetEquipped(equipmentData);
                                equipmentInventorySubPage.SetSelected(null);
                            }
                        }
                        ShowSelectedSubPage(SubPageType.EquipmentInventory);
                        break;
                    }
                case SubPageType.EquipmentInventory:
                    {
                        if (subPageDict.TryGetValue(SubPageType.EquipmentStats, out ISubPage subPage))
                        {
                            if (subPage is EquipmentStatSubPage equipmentStatSubPage)
                            {
                                equipmentStatSubPage.SelectType(type);
                                equipmentStatSubPage.SetSelected(equipmentData);
                            }

                            ShowSelectedSubPage(SubPageType.EquipmentStats);
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Switches between the inventory and artifact-equip pages. The tab type comes from the
        /// item's targetEquipID. selectedSlotIndex, which defaults to 0, is passed on so the target
        /// page selects that slot. On the way back to inventory, the page is put into
        /// ArtifactEquipMode before the item is selected. On other pages the event does nothing.
        /// </summary>
        private void OnArtifactChanged(EquipmentData equipmentData, int selectedSlotIndex = 0)
        {
            switch (selectedSubPageType)
            {
                case SubPageType.EquipmentInventory:
                    if (subPageDict.TryGetValue(SubPageType.ArtifactEquip, out ISubPage subPage_))
                    {
                        if (subPage_ is ArtifactEquipSubPage artifactEquipSubPage)
                        {
                            artifactEquipSubPage.SelectType(equipmentData.targetEquipID.ToInventoryTabType());
                            artifactEquipSubPage.SetSelectedEquipment(equipmentData, selectedSlotIndex);
                        }
                        ShowSelectedSubPage(SubPageType.ArtifactEquip);
                    }
                    break;
                case SubPageType.ArtifactEquip:
                    if (subPageDict.TryGetValue(SubPageType.EquipmentInventory, out ISubPage subPage))
                    {
                        if (subPage is EquipmentInventorySubPage equipmentInventorySubPage)
                        {
                            equipmentInventorySubPage.ChangeMode(EquipInventoryState.ArtifactEquipMode);
                            equipmentInventorySubPage.SelectType(equipmentData.targetEquipID.ToInventoryTabType());
                            equipmentInventorySubPage.SetSelected(equipmentData, selectedSlotIndex);
                        }
                        ShowSelectedSubPage(SubPageType.EquipmentInventory);
                    }
                    break;
            }
        }
    }
}
