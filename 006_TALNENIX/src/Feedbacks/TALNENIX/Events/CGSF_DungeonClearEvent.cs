/*
 * Feedback that, when played while active and authorized, raises a DungeonClearEvent of the
 * configured eventType for any listeners.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.Feedbacks;
using UnityEngine;

namespace Feedbacks.TALNENIX.Events
{
    [FeedbackPath("TALNENIX/Events/DungeonClearEvent")]
    public class CGSF_DungeonClearEvent : MMF_Feedback
    {
        public static bool FeedbackTypeAuthorized = true;
        public DungeonClearEventTypes eventType;

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (!Active || !FeedbackTypeAuthorized)
                return;

            DungeonClearEvent.Trigger(eventType);
        }
    }
}
