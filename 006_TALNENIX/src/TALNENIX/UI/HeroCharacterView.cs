/*
 * Drives an ImageAnimator for a hero. Draw swaps in a new animation object and then plays its
 * default animation, and enabling the component replays the default animation.
 */
using TALNENIX.Common;
using MoreMountains.Tools;
using Dradaria.SpriteAnimators;
using UnityEngine;

namespace TALNENIX.UI
{
    public class HeroCharacterView : MonoBehaviour
    {
        public ImageAnimator Animator;
        
        /// <summary>
        /// Unlike the other methods, Draw does not check Animator before using it, so Animator must
        /// be assigned.
        /// </summary>
        public void Draw(SpriteAnimationObject animationObject)
        {
            Animator.ChangeAnimationObject(animationObject);
            UpdateHeroAnimator();
        }
        
        public void UpdateHeroAnimator()
        {
            if (Animator)
            {
                Animator.Play(Animator.DefaultAnimation);
            }
        }

        public void PlayAnimation(string animationName)
        {
            if (Animator)
            {
                Animator.Play(animationName);
            }
        }

        protected virtual void OnEnable()
        {
            UpdateHeroAnimator();
        }
    }
}
