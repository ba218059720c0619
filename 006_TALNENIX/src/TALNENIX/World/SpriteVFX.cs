/*
 * Pooled sprite effect that either plays animationSprites at animationFramerate or shows one
 * sprite for lifeTime seconds. It is advanced by outside ManualUpdate calls instead of Unity's
 * Update. Awake caches both VFX managers, ensures a SpriteRenderer and hides it. SetVisible(true)
 * pushes sprite, colour and sorting to the renderer. Die hides the effect and sets
 * isAvailableInPool, and ManualUpdate ignores it while that flag is set, so the spawner must clear
 * it.
 */
namespace TALNENIX.World
{
    using TALNENIX.Manager;
    using MoreMountains.Tools;
    using System;
    using UnityEngine;

    [Serializable]
    public class SpriteVFX : VFXObject
    {
        public float animationFramerate = 12f;
        public Color color = Color.white;
        public SpriteRenderer spriteRenderer;
        public string spriteRenderLayerName;
        public int spriteRenderOrder;

        // animation
        public bool animated;

        public Sprite sprite;

        public float lifeTime;

        public Sprite[] animationSprites;

        /// <summary>
        /// Index into animationSprites; it can run past the last sprite, where display is clamped.
        /// </summary>
        public int currentFrame { get; private set; }
        private float timeLapsed;
        private float invAnimationFramerate;
        private float timeTillNextFrame;

        public override void Awake()
        {
            vfxPoolManager = MMSingleton<VFXPoolManager>.Instance;
            vfxManager = MMSingleton<VFXManager>.Instance;

            if (animationFramerate != 0)
            {
                // A zero framerate leaves this at 0, so every update advances a frame.
                invAnimationFramerate = 1f / animationFramerate;
            }

            if (!spriteRenderer)
            {
                spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            }

            timeTillNextFrame = invAnimationFramerate;
            currentFrame = 0;
            timeLapsed = 0f;

            SetVisible(false);
        }

        /// <summary>
        /// Unity also calls a method named Reset in the editor when the component is added or
        /// reset. Colour, animated and frame timing are left as they are.
        /// </summary>
        public void Reset()
        {
            if (spriteRenderer)
                spriteRenderer.sprite = null;
            sprite = null;
            lifeTime = 0f;

            currentFrame = 0;
            timeLapsed = 0f;

            spriteRenderLayerName = "";
            spriteRenderOrder = 0;
        }

        public void SetVisible(bool visible)
        {
            // Hiding only disables the renderer; showing reapplies every setting, so values
            // changed while pooled take effect.
            spriteRenderer.enabled = visible;
            if (visible)
            {
                spriteRenderer.sprite = sprite;
                spriteRenderer.color = color;
                spriteRenderer.sortingLayerName = spriteRenderLayerName;
                spriteRenderer.sortingOrder = spriteRenderOrder;
            }
        }

        public override void ManualUpdate()
        {
            if (isAvailableInPool)
            {
                return;
            }

            if (animated && animationSprites.Length != 0)
            {
                timeTillNextFrame -= Time.deltaTime;

                if (timeTillNextFrame <= 0f)
                {
                    // Checked before the increment: with 4 sprites this passes on the sixth tick,
                    // when currentFrame is 5.
                    if (currentFrame > animationSprites.Length)
                    {
                        Die();
                    }

                    currentFrame += 1;
                    timeTillNextFrame = invAnimationFramerate;
                    // Indices past the end show the last sprite, which holds until the effect
                    // dies.
                    spriteRenderer.sprite = animationSprites[currentFrame > animationSprites.Length - 1 ? animationSprites.Length - 1 : currentFrame];
                }
            }
            else
            {
                timeLapsed += Time.deltaTime;
                // Strictly greater, so a lifeTime of 0 dies on the first update with positive
                // deltaTime.
                if (timeLapsed > lifeTime)
                {
                    Die();
                }
            }
        }

        public override void Die()
        {
            if (isAvailableInPool)
            {
                // Stops a second call from resetting an already pooled effect.
                return;
            }

            // Reset variables
            isAvailableInPool = true;

            // Zero timing means the first animated update after reuse advances a frame at once.
            timeTillNextFrame = 0f;
            currentFrame = 0;
            timeLapsed = 0f;

            SetVisible(false);
        }
    }
}
