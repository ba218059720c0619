/*
 * Ticks every pooled sprite and particle effect once per frame through ManualUpdate, skipping
 * frames while the game is paused.
 */
using TALNENIX.World;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.Serialization;

namespace TALNENIX.Manager{
    public class VFXManager:MMSingleton<VFXManager>{
        // possibly replace these singleton instances with event
        SpriteVFX[] spriteVFXs;
        ParticleVFX[] particleVFXs;

        protected override void InitializeSingleton()
        {
            base.InitializeSingleton();

            // Takes the pool arrays by reference from VFXPoolManager, so that instance must exist
            // first, and slots filled later in those arrays get updated too.
            spriteVFXs = VFXPoolManager.Instance.spriteVFXPool;
            particleVFXs = VFXPoolManager.Instance.particleVFXPool;
        }

        void Update()
        {
            if(GameManager.Instance.Paused) return;

            // Empty slots are skipped.
            for(int i = 0; i < spriteVFXs.Length; i++) {
                if(spriteVFXs[i] != null) {
                    spriteVFXs[i].ManualUpdate();
                }
            }
            
            for(int i = 0; i < particleVFXs.Length; i++) {
                if(particleVFXs[i] != null) {
                    particleVFXs[i].ManualUpdate();
                }
            }
        }
    }
}
