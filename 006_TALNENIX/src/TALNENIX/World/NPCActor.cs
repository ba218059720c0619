/*
 * A Character subclass for NPCs that holds NpcData and can play contract feedbacks when that data
 * is assigned. Its Initialization only sets up a child camera target, creating one if none exists.
 * Its Update override is empty, so the base per-frame update does not run.
 */
using TALNENIX.Model;
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    public class NPCActor : Character
    {
        public MMF_Player onContractFeedbacks;

        public NpcData npcData;
        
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

        public virtual void SetNPCData(NpcData npcData, bool executeContractFeedback = false)
        {
            this.npcData = npcData;

            if (executeContractFeedback)
            {
                onContractFeedbacks.PlayFeedbacks(transform.position);
            }
        }
        
        protected override void Update()
        {
        }
    }
}
