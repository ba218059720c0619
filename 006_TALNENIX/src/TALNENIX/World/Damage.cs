/*
 * Typed damage with a critical hit roll. The first read of DamageCaused in a frame decides whether
 * the hit is critical and caches the value. Later reads in the same frame, and isCriticalSuccess,
 * agree with that result.
 */
using System;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    [Serializable]
    public class Damage : TypedDamage
    {
        public float criticalRate;
        public float criticalMultiplier;
        
        protected bool _lastCriticalSuccess;
        
        public Damage()
        {
            criticalRate = 0f;
            criticalMultiplier = 0f;
        }

        /// <summary>
        /// Reports the roll from the latest frame in which DamageCaused was read, which is not
        /// necessarily the current frame.
        /// </summary>
        public bool isCriticalSuccess()
        {
            return _lastCriticalSuccess;
        }
        
        public override float DamageCaused
        {
            get
            {
                // if we've already determined the value this frame, we early exit
                if (Time.frameCount == _lastRandomFrame)
                {
                    return _lastRandomValue;
                }
                
                // criticalRate is a fraction. With a rate of 0.25 and a multiplier of 2, a base of
                // 10 gives 20 in about a quarter of frames and 10 otherwise. A rate of 1 always
                // crits.
                if (UnityEngine.Random.Range(0f, 1f) <= criticalRate)
                {
                    _lastCriticalSuccess = true;
                    _lastRandomValue = base.DamageCaused * criticalMultiplier;
                }

                else
                {
                    _lastCriticalSuccess = false;
                    _lastRandomValue = base.DamageCaused;
                }
                
                _lastRandomFrame = Time.frameCount;

                return _lastRandomValue;
            }
        }
    }
}
