/*
 * Base for pooled effects: subclasses fill in Awake, ManualUpdate and Die, and isAvailableInPool
 * marks an object free for reuse.
 */
namespace TALNENIX.World
{
    using TALNENIX.Manager;
    using System;
    using UnityEngine;

    [Serializable]
    public class VFXObject : MonoBehaviour
    {
        /// <summary>
        /// Kept out of serialization; it starts false.
        /// </summary>
        [NonSerialized] public bool isAvailableInPool;

        protected VFXManager vfxManager;
        protected VFXPoolManager vfxPoolManager;

        public virtual void Awake()
        {
        }

        public virtual void ManualUpdate()
        {
        }

        /// <summary>
        /// Only the first call has effect until something clears the flag.
        /// </summary>
        public virtual void Die()
        {
            if (isAvailableInPool)
            {
                return;
            }

            isAvailableInPool = true;
        }
    }
}
