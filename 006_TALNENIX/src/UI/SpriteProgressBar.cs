/*
 * Sizes a sprite's width to show 0..1 progress and can animate it from empty up to the health
 * ratio when shown. Ready sets it full, Show animates and Hide only deactivates the container.
 */
using System.Collections;
using TALNENIX;
using UnityEngine;

namespace UI
{
    public class SpriteProgressBar : MonoBehaviour
    {
        public GameObject container;
        public SpriteRenderer foregroundSprite;
        public float maximumWidth;
        public MoreMountains.TopDownEngine.Health health;

        public float testProgressValue = 0.5f;

        public void Ready()
        {
            UpdateBar(1);
        }

        public void Show()
        {
            if (container)
            {
                container.SetActive(true);
                // Animates from 0 to CurrentHealth / MaximumHealth over one second, so health must
                // be assigned whenever a container is set.
                StartCoroutine(ShowHealthBarRoutine(health.CurrentHealth / health.MaximumHealth, 1f));
            }
        }

        public void Hide()
        {
            if (container)
                container.SetActive(false);
        }

        /// <summary>
        /// Example: destProgress 0.6 over 1 second shows 0.3 at half time. The loop ends with lapse
        /// at or past duration without drawing that frame, so the final call sets exactly 0.6.
        /// </summary>
        IEnumerator ShowHealthBarRoutine(float destProgress, float duration)
        {
            UpdateBar(0);

            var lapse = 0f;
            while (lapse < duration)
            {
                UpdateBar(lapse / duration * destProgress);
                lapse += Time.deltaTime;
                yield return null;
            }

            UpdateBar(destProgress);
        }

        public void UpdateBar(float progress)
        {
            // The width comes from TALNENIXMaths.Remap over 0..1 and 0..maximumWidth. Only x
            // changes and height is kept; SpriteRenderer.size takes effect in sliced or tiled draw
            // mode.
            var currentWidth = TALNENIXMaths.Remap(progress, 0, 1, 0, maximumWidth);
            foregroundSprite.size = new Vector2(currentWidth, foregroundSprite.size.y);
        }

        protected void DebugUpdateBar()
        {
            UpdateBar(testProgressValue);
        }
    }
}
