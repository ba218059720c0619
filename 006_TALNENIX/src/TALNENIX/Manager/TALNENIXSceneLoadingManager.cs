/*
 * Extends the loading scene manager to show the last selected hero on the loading screens. Start
 * plays that hero's Idle sprite animation on the LoadingAnimation image. LoadingComplete switches
 * to the Attack animation on the completion animation's image before handing over to the base. The
 * hero type is read from local storage with Yuri as the default and matched against
 * heroCollection. Both paths clear the Animator's controller so that frames are set only by the
 * PlayAnimation coroutine.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using MoreMountains.Tools;
using Dradaria;
using Dradaria.SpriteAnimators;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.Manager
{
    public class TALNENIXSceneLoadingManager : MMSceneLoadingManager
    {
        #region Inspector
        [Tooltip("Assign the HeroCollection asset here. It's needed to display the character in the loading screen.")]
        [SerializeField] private HeroCollection heroCollection;
        #endregion

        #region Private 
        /// <summary>
        /// Tracked so a running animation is stopped before another one starts.
        /// </summary>
        protected Coroutine _animationCoroutine;
        #endregion

        #region Override
        protected override void Start()
        {
            base.Start();

            var heroAnimator = LoadingAnimation.GetComponent<Animator>();
            var spriteImage = LoadingAnimation.GetComponent<Image>();

            if (heroAnimator != null)
            {
                heroAnimator.runtimeAnimatorController = null;
            }

            if (heroCollection == null)
            {
                D.LogWarning("[TALNENIXSceneLoadingManager] HeroCollection is not assigned in the inspector. Character animation will not be displayed.");
                return;
            }

            var lastSelectedHeroType = TALNENIXSaveLoadManager.Instance.LocalStorage.Get<HeroType>(LocalSaveKey.LAST_SELECTED_HERO_TYPE, HeroType.Yuri);
            var heroSo = heroCollection.heroes.FirstOrDefault(h => h.type == lastSelectedHeroType);

            // If no hero matches, the image keeps its current sprite and stays enabled; missing
            // animation data or an absent Idle clip hides it instead.
            if (heroSo != null)
            {
                if (heroSo.animationObject != null)
                {
                    var animation = heroSo.animationObject.SpriteAnimations.FirstOrDefault(a => a.Name == "Idle");
                    if (animation != null)
                    {
                        if (_animationCoroutine != null)
                        {
                            StopCoroutine(_animationCoroutine);
                        }
                        _animationCoroutine = StartCoroutine(PlayAnimation(spriteImage, animation));
                    }
                    else
                    {
                        spriteImage.enabled = false;
                    }
                }
                else
                {
                    spriteImage.enabled = false;
                }
            }
        }

        protected override void LoadingComplete()
        {
            // The completion animation is still inactive here (the base shows it), so inactive
            // children are searched too.
            var heroAnimator = LoadingCompleteAnimation.GetComponentInChildren<Animator>(true);
            if (heroAnimator != null)
            {
                heroAnimator.runtimeAnimatorController = null;
            }

            var spriteImage = LoadingCompleteAnimation.GetComponentInChildren<Image>(true);
            // Without an image or a collection, only the base completion runs.
            if (spriteImage == null || heroCollection == null)
            {
                base.LoadingComplete();
                return;
            }
            var lastSelectedHeroType = TALNENIXSaveLoadManager.Instance.LocalStorage.Get<HeroType>(LocalSaveKey.LAST_SELECTED_HERO_TYPE, HeroType.Yuri);
            var heroSo = heroCollection.heroes.FirstOrDefault(h => h.type == lastSelectedHeroType);

            if (heroSo != null && heroSo.animationObject != null)
            {
                var animation = heroSo.animationObject.SpriteAnimations.FirstOrDefault(a => a.Name == "Attack");
                if (animation != null)
                {
                    spriteImage.enabled = true;
                    if (_animationCoroutine != null)
                    {
                        StopCoroutine(_animationCoroutine);
                    }
                    // This replaces the Idle coroutine started in Start, since both are stored in
                    // the same field.
                    _animationCoroutine = StartCoroutine(PlayAnimation(spriteImage, animation));
                }
                else
                {
                    spriteImage.enabled = false;
                }
            }
            else
            {
                spriteImage.enabled = false;
            }
            
            // The base is reached in every path, after the sprite setup.
            base.LoadingComplete();
        }

        protected virtual IEnumerator PlayAnimation(Image image, SpriteAnimation spriteAnimation)
        {
            if (spriteAnimation.Frames.Count == 0)
            {
                yield break;
            }

            // For example, an FPS of 12 gives about 0.083 s per frame.
            float frameDuration = 1f / spriteAnimation.FPS;
            var frameCount = spriteAnimation.Frames.Count;
            var currentFrame = 0;

            // A Loop clip wraps with the modulo forever. A non-loop clip of 4 frames shows frames
            // 0, 1, 2 and 3, then currentFrame wraps to 0 and the loop ends, leaving frame 3 on
            // screen.
            do
            {
                image.sprite = spriteAnimation.Frames[currentFrame];
                yield return new WaitForSeconds(frameDuration);
                currentFrame = (currentFrame + 1) % frameCount;
            }
            while (spriteAnimation.SpriteAnimationType == SpriteAnimationType.Loop || currentFrame != 0);
        }
        #endregion
    }
}
