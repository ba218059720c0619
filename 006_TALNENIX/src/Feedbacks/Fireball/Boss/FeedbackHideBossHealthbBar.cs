/*
 * Feedback that, when played while active and while this feedback type is authorized, raises a
 * Hide boss health bar event carrying the assigned boss for its listeners to handle.
 */
using TALNENIX.UI;
using TALNENIX.World;
using MoreMountains.Feedbacks;
using UnityEngine;

namespace Feedbacks.Fireball.Boss
{
    [FeedbackPath("Boss/Hide Boss HealthBar")]
    public class FeedbackHideBossHealthbBar : MMF_Feedback
    {
        public static bool FeedbackTypeAuthorized = true;

        public BossActor targetBoss;

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (!Active || !FeedbackTypeAuthorized)
                return;

            BossHealthBarEvent.Trigger(BossHealthBarEventTypes.Hide, targetBoss);
        }
    }
}
