/*
 * Makes a building interactable only while it is unlocked. Trigger enter and exit reach the base
 * InteractableObject only when the linked BuildingActor is unlocked, and interacting plays
 * selectedFeedbacks while Interactable is set.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using MoreMountains.Feedbacks;
using UnityEngine;
using UnityEngine.Serialization;

namespace TALNENIX.World
{
    public class InteractableBuilding : InteractableObject
    {
        [FormerlySerializedAs("npc")] public BuildingActor building;
        public MMF_Player selectedFeedbacks;
        
        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        public override void OnInteract()
        {
            if (Interactable == false)
            {
                return;
            }
            
            selectedFeedbacks?.PlayFeedbacks();
        }

        protected override void OnTriggerEnter2D(Collider2D collision)
        {
            // Reads the building data, so the BuildingActor needs SetBuildingData before any
            // trigger event.
            if(building.IsUnlocked == false)
            {
                return;
            }
            base.OnTriggerEnter2D(collision);
        }

        protected override void OnTriggerExit2D(Collider2D collision)
        {
            if(building.IsUnlocked == false)
            {
                return;
            }
            base.OnTriggerExit2D(collision);
        }

    }
}
