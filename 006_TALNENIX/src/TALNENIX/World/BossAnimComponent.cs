/*
 * Base for boss-owned components, with empty virtual hooks for a single shot, starting and
 * stopping shooting, and enabling or disabling, which subclasses override as needed.
 */
using MoreMountains.Feedbacks;
using UnityEngine;

namespace TALNENIX.World
{
    public class BossAnimComponent : MonoBehaviour
    {
        public BossActor bossActor;
        
        public virtual void Initialization()
        {
        }
        
        /// <summary>
        /// SetOwner must run before Initialization for subclasses that read bossActor there.
        /// </summary>
        public virtual void SetOwner(BossActor actor)
        {
            bossActor = actor;
        }

        public virtual void OnSingleShoot()
        {
            
        }

        public virtual void OnStartShooting()
        {
            
        }

        public virtual void OnStopShooting()
        {
            
        }

        public virtual void Enable()
        {
        }

        public virtual void Disable()
        {
        }
    }
}
