/*
 * Represents a building as a TopDownEngine Character that skips the usual character setup and
 * per-frame update. It keeps only a camera target child and feedbacks that reflect its
 * BuildingData. SetBuildingData must be called before IsUnlocked is read, since that property
 * reads the stored data.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using Dradaria;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    public class BuildingActor : Character
    {
        public MMF_Player onContractFeedbacks;
        
        public MMF_Player unlockedFeedbacks;
        public MMF_Player lockedFeedbacks;
        
        public BuildingData buildingData;
        
        /// <summary>
        /// Base Initialization is not called. Only the camera target is created or reused, then
        /// pinned at the building's origin.
        /// </summary>
        protected override void Initialization()
        {
            if (CameraTarget == null)
            {
                CameraTarget = new GameObject();
            }
            CameraTarget.transform.SetParent(transform);
            CameraTarget.transform.localPosition = Vector3.zero;
            CameraTarget.name = "CameraTarget";
        }
        
        public virtual void SetBuildingData(BuildingData buildingData, bool executeContractFeedback = false)
        {
            this.buildingData = buildingData;
            if (executeContractFeedback)
            {
                // Contract feedback plays only on request, and then exactly one of the unlocked or
                // locked feedbacks follows.
                onContractFeedbacks?.PlayFeedbacks(transform.position);
            }
            if (IsUnlocked)
            {
                unlockedFeedbacks?.PlayFeedbacks();
            }
            else
            {
                lockedFeedbacks?.PlayFeedbacks();
            }
        }

        public bool IsUnlocked => buildingData.IsUnlocked;

        protected override void Update()
        {
            // do nothing
        }
    }
}
