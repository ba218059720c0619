/*
 * Keeps a sprite positioned under the main camera and feeds the camera's x and y to the material
 * as UV offsets, so the floor texture shifts as the camera moves. Updates run from FixedUpdate
 * once Start has initialized the component.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class DungeonFloorUVScroller : MMMonoBehaviour
    {
        public SpriteRenderer target;

        protected bool _initialized;
        
        /// <summary>
        /// On Start we initialize the scroller
        /// </summary>
        protected virtual void Start()
        {
            Initialization();
        }

        /// <summary>
        /// Marks the scroller as initialized
        /// </summary>
        protected virtual void Initialization()
        {
            _initialized = true;
        }
        
        /// <summary>
        /// On fixed update, we update the UV offset
        /// </summary>
        protected void FixedUpdate()
        {
            if (!_initialized)
            {
                return;
            }

            UpdateUVOffset();
        }

        protected virtual void UpdateUVOffset()
        {
            if (!_initialized)
            {
                return;
            }

            if (Camera.main != null)
            {
                Vector3 _mainCamPos = Camera.main.transform.position;
                // Only x and y follow the camera; the sprite keeps its own z depth.
                transform.position = new Vector3(_mainCamPos.x, _mainCamPos.y, transform.position.z);
                // Accessing material gives this renderer its own material instance, so the offset
                // affects only this floor.
                target.material.SetFloat("_uvOffsetX", _mainCamPos.x);
                target.material.SetFloat("_uvOffsetY", _mainCamPos.y);
            }
        }
    }
}
