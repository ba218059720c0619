/*
 * A feedback that shows a SpriteAnimator, plays its default clip, and hides the renderer again at
 * the first completion. IsPlaying stays true from the start of play until that completion.
 */
using System;
using MoreMountains.Feedbacks;
using Dradaria.SpriteAnimators;
using R3;
using UnityEngine;

namespace TALNENIX
{
    [FeedbackPath("Animation/Sprite Animator Player")]
    public class MMF_SpriteAnimatorPlayer : MMF_Feedback
    {
        public static bool FeedbackTypeAuthorized = true;

        public SpriteAnimator Animator;
        public string ClipName;

        public float _animationDuration;

        public override float FeedbackDuration
        {
            get
            {
                var clip = Animator.DefaultAnimation;
                if (clip != null)
                {
                    // Duration is frame count over frame rate: 12 frames at 24 FPS gives 0.5 s
                    // before the time multiplier. It reads the current default clip, which
                    // ClipName replaces only when the feedback plays.
                    return ApplyTimeMultiplier(1f / clip.FPS * clip.Frames.Count);
                }
                return 0f;
            }
        }
        
        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1f)
        {
            if (!Active || !FeedbackTypeAuthorized)
            {
                return;
            }
            
            IsPlaying = true;

            if (!string.IsNullOrEmpty(ClipName))
            {
                Animator.SetDefaultAnimation(ClipName);
            }

            // Subscribing before Play catches this run's completion; Take(1) ends the subscription
            // after one completion, and AddTo ties it to the animator's lifetime.
            Animator.OnAnimationComplete
                .Take(1)
                .Subscribe(_ =>
                {
                    Animator.SpriteRenderer.enabled = false;
                    IsPlaying = false;
                })
                .AddTo(Animator);

            Animator.SpriteRenderer.enabled = true;
            Animator.Play();
        }
    }
}
