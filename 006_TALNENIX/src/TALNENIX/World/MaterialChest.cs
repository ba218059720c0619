/*
 * An interactable chest that, when interacted with while interactable, opens the chest popup
 * through PopupManager and then plays its open feedbacks. OpenInventoryPopup is public, so other
 * code can open the popup directly.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.Feedbacks;
using UnityEngine;

namespace TALNENIX.World
{
    public class MaterialChest : InteractableObject
    {
        [SerializeField] protected MMFeedbacks _openFeedbacks;

        public virtual void OpenInventoryPopup()
        {
            PopupManager.OpenPopup(PopupType.ChestPopup);
            _openFeedbacks.PlayFeedbacks();
        }

        public override void OnInteract()
        {
            if (!Interactable)
            {
                return;
            }
            
            OpenInventoryPopup();
        }
    }
}
