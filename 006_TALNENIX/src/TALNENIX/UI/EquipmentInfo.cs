using MoreMountains.Tools;

using Spine.Unity;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using Dradaria;

namespace TALNENIX.UI
{
    public class EquipmentInfo : InventoryBaseItemInfo
    {


        /// <summary>
        /// Stops the base setup from running when no item data is bound, so an empty slot keeps its
        /// prior visuals.
        /// </summary>
        protected override void SetUpSpecificData()
        {
            if (_data == null) return;

            base.SetUpSpecificData();
        }
    }
}
