/*
 * Feedback that opens the popup of the chosen type through PopupManager, passing null as the
 * second argument, and does nothing while inactive or unauthorized.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.Feedbacks;
using UnityEngine;

namespace Feedbacks.Fireball.Popup
{
    [FeedbackPath("UI/OpenPopup")]
    public class FeedbackOpenPopup : MMF_Feedback
    {
        public static bool FeedbackTypeAuthorized = true;

        [Tooltip("the type of popup to open")]
        public PopupType type;

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (!Active || !FeedbackTypeAuthorized)
                return;

            PopupManager.OpenPopup(type, null);
        }
    }
}
