/*
 * Feedback that, when played while active and authorized, raises a SkeletonAnimationPlayEvent with
 * the configured state name and channel, leaving the playback itself to whatever listens.
 */
using TALNENIX.Common;
using MoreMountains.Feedbacks;
using UnityEngine;

namespace Feedbacks.Fireball.UI
{
    [FeedbackPath("UI/Play Spine Animation")]
    public class FeedbackPlaySpineAnimation : MMF_Feedback
    {
        public static bool FeedbackTypeAuthorized = true;

        public string stateNameToPlay = "";
        public int channel = 0;

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (!Active || !FeedbackTypeAuthorized)
                return;

            SkeletonAnimationPlayEvent.Trigger(stateNameToPlay, channel);
        }
    }
}
