/*
 * Artifact HUD that passes the drawn item data and level to its info panel, and shows or hides
 * that panel along with the HUD, clearing it on hide.
 */
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// 선택한 유물의 정보를 표시한다.
    /// </summary>
    public class ArtifactInfoHUD : InventoryBaseItemInfoHUD
    {
        protected override void OnDrawComplete(Model.IInventoryItemData data, int level)
        {
            if (info != null)
            {
                info.SetUp(data, level);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();

            if (info != null)
            {
                info.gameObject.SetActive(true);
            }
        }

        protected override void OnHide()
        {
            base.OnHide();

            if (info != null)
            {
                info.gameObject.SetActive(false);
                // Passing null and level 0 clears the panel's data, so a hidden HUD keeps no
                // previous artifact.
                info.SetUp(null, 0);
            }
        }
    }
}
