/*
 * Keeps fixed arrays of sprite and particle effects set up ahead of time and lends them out by an
 * availability flag. Initialization marks every non-null slot available; each Get method scans its
 * array in order, takes the first available effect, clears its flag and prepares it, and returns
 * null when all are taken.
 */
using TALNENIX.Common;
using TALNENIX.World;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager{
    public class VFXPoolManager:MMSingleton<VFXPoolManager>{
        /// <summary>
        /// Default capacity: 10 sprite effects and 10 particle effects; the inspector may size the
        /// pools differently.
        /// </summary>
        const int NumOfVFXAtSameTime = 10;
        
        /// <summary>
        /// Set to this object's transform during singleton initialization.
        /// </summary>
        [HideInInspector] 
        public Transform mainTransform;
        
        public Transform spritePoolRoot;
        public Transform particlePoolRoot;

        public SpriteVFX[] spriteVFXPool = new SpriteVFX[NumOfVFXAtSameTime];
        public ParticleVFX[] particleVFXPool = new ParticleVFX[NumOfVFXAtSameTime];
        
        protected override void InitializeSingleton()
        {
            base.InitializeSingleton();
            
            mainTransform = transform;

            // Null slots are left alone here and logged as warnings when a Get method scans past
            // them.
            for (int i = 0; i < spriteVFXPool.Length; i++)
            {
                if (spriteVFXPool[i] == null) continue;
                spriteVFXPool[i].isAvailableInPool = true;
            }
            for(int i = 0; i < particleVFXPool.Length; i++) {
                if (particleVFXPool[i] == null) continue;
                particleVFXPool[i].isAvailableInPool = true;
            }
        }

        /// <summary>
        /// Scan order decides reuse: with slots 0 and 1 both free, slot 0 is handed out first. The
        /// effect is flagged taken before Reset runs.
        /// </summary>
        public SpriteVFX GetFreeSpriteVFX()
        {
            foreach (var vfx in spriteVFXPool)
            {
                if (vfx == null)
                {
                    D.Warn("VFXPoolManager : GetFreeSpriteVFX : vfx is null");
                    continue;
                }

                if (vfx.isAvailableInPool)
                {
                    vfx.isAvailableInPool = false;
                    vfx.Reset();
                    return vfx;
                }
            }

            return null;
        }
        
        public ParticleVFX GetFreeParticleVFX()
        {
            foreach (var vfx in particleVFXPool)
            {
                if (vfx == null)
                {
                    D.Warn("VFXPoolManager : GetFreeParticleVFX : vfx is null");
                    continue;
                }

                if (vfx.isAvailableInPool)
                {
                    // The effect is stopped before it is handed out, so a reused particle effect
                    // starts clean; Stop puts it back in the pool, so it is taken out after.
                    vfx.Stop();
                    vfx.isAvailableInPool = false;
                    return vfx;
                }
            }

            // Null means every non-null slot is in use; callers get no effect rather than an extra
            // one.
            return null;
        }
    }
}
