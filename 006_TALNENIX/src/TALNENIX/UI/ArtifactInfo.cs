/*
 * Item info panel for artifacts that skips the base setup while no data is assigned.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace TALNENIX.UI
{
    public class ArtifactInfo : InventoryBaseItemInfo
    {
        protected override void SetUpSpecificData()
        {
            if (_data == null) return;

            base.SetUpSpecificData();
        }
    }
}
