/*
 * An interactable NPC that, when interacted with while interactable, plays its selected feedbacks
 * unless they are already playing, so repeated interactions do not restart them.
 */
using TALNENIX.Common;
using MoreMountains.Feedbacks;

namespace TALNENIX.World
{
    public class InfoNPC : InteractableObject
    {
        public MMF_Player selectedFeedbacks;
        public NPCActor npc;


        public override void OnInteract()
        {
            if (!Interactable)
            {
                return;
            }

            if (!selectedFeedbacks.IsPlaying)
            {
                selectedFeedbacks?.PlayFeedbacks();
            }
        }
    }
}
