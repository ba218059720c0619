/*
 * Base class for world pickups. It caches every child Renderer, inactive ones included, and
 * toggles forceRenderingOff on them to hide or show the drop without deactivating it. Subclasses
 * get two hooks: OnDraw, run on every enable, and Pick, which by default accepts any picker.
 */
using MoreMountains.TopDownEngine;
using R3;
using R3.Triggers;
using UnityEngine;

namespace TALNENIX.World
{
    public class PickableDrop : MonoBehaviour
    {
        /// <summary>
        /// Filled once, on first enable or first access; renderers added to the children later are
        /// not included.
        /// </summary>
        private Renderer[] _renderers;

        public Renderer[] CachedRenderers
        {
            get
            {
                if (_renderers == null)
                {
                    CacheRenderers();
                }

                return _renderers;
            }
        }

        private void OnEnable()
        {
            CacheRenderers();
            OnDraw();
        }

        public virtual void OnDraw()
        {
        }

        /// <summary>
        /// Returns whether the pickup was taken.
        /// </summary>
        public virtual bool Pick(Character picker)
        {
            return true;
        }

        public void EnableRendering()
        {
            SetRendererForceRenderingOff(false);
        }

        public void DisableRendering()
        {
            SetRendererForceRenderingOff(true);
        }

        private void CacheRenderers()
        {
            if (_renderers != null) return;
            _renderers = GetComponentsInChildren<Renderer>(true);
        }

        private void SetRendererForceRenderingOff(bool shouldForceOff)
        {
            foreach (var r in CachedRenderers)
            {
                // Null entries are skipped, so renderers destroyed after caching do not throw.
                if (r != null) r.forceRenderingOff = shouldForceOff;
            }
        }
    }
}
