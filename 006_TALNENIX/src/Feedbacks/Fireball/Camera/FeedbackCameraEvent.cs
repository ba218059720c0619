/*
 * Feedback that raises a camera event of the chosen type aimed at the assigned character, or at
 * the hero held by the HeroManager singleton when no character is set.
 */
using TALNENIX.Manager;
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace Feedbacks.Fireball.Camera
{
    [FeedbackPath("Camera/MMCameraEvent")]
    public class FeedbackCameraEvent : MMF_Feedback
    {
        public static bool FeedbackTypeAuthorized = true;

        public MMCameraEventTypes eventType;

        public Character targetCharacter;

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (!Active || !FeedbackTypeAuthorized)
                return;

            // An unset character does not skip the event; the current hero is targeted instead.
            if (targetCharacter != null)
                MMCameraEvent.Trigger(eventType, targetCharacter);
            else MMCameraEvent.Trigger(eventType, MMSingleton<HeroManager>.Instance.Hero);
        }
    }
}
