/*
 * Plays an MMF_Player feedback for boss attacks. A single shot starts it and schedules a stop,
 * while continuous shooting re-checks every 0.016 seconds and restarts the feedback whenever it
 * has finished, until OnStopShooting. Every hook cancels pending invokes first, so schedules never
 * stack.
 */
using MoreMountains.Feedbacks;
using UnityEngine;

namespace TALNENIX.World
{
    [RequireComponent(typeof(MMFeedbacks))]
    public class BossFeedback : BossAnimComponent
    {
        public MMF_Player feedbacksToPlay;

        public override void Initialization()
        {
            if (feedbacksToPlay != null)
            {
                feedbacksToPlay.Initialization(gameObject);
            }

            base.Initialization();
        }

        public override void OnSingleShoot()
        {
            CancelInvoke();
            
            Enable();
            
            // Invoke with zero delay defers Disable rather than calling it immediately.
            Invoke(nameof(Disable), 0);
        }

        public override void OnStartShooting()
        {
            CancelInvoke();
            
            InvokeRepeating(nameof(Enable), 0f, 0.016f);
        }

        public override void OnStopShooting()
        {
            CancelInvoke();
            
            Disable();
        }

        public override void Enable()
        {
            if (!feedbacksToPlay.IsPlaying)
            {
                feedbacksToPlay.PlayFeedbacks();
            }
        }
        
        public override void Disable()
        {
            CancelInvoke();
            
            if (feedbacksToPlay.IsPlaying)
            {
                feedbacksToPlay.StopFeedbacks();
            }
        }
    }
}
