/*
 * Feedback that asks the PageContainer singleton to show the page of the chosen type when played,
 * and does nothing while inactive or while this feedback type is not authorized.
 */
using TALNENIX.Common;
using TALNENIX.UI;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;

namespace Feedbacks.Fireball.Page
{
    [FeedbackPath("UI/ShowPage")]
    public class FeedbackShowPage : MMF_Feedback
    {
        public static bool FeedbackTypeAuthorized = true;

        [Tooltip("the type of page to show")]
        public PageType type;

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (!Active || !FeedbackTypeAuthorized)
                return;

            MMSingleton<PageContainer>.Instance.ShowPage(type);
        }
    }
}
