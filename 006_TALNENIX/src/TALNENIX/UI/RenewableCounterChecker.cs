/*
 * While active, shows a GameObject each frame when any of several RenewableCounterVariables is
 * ready, meaning it still has a count left or its refill timer has run out. Start replaces the
 * assigned assets with their runtime clones, which Update checks, stopping at the first ready one.
 * While inactive, the object is hidden.
 */
using System.Collections.Generic;
using TALNENIX.Model;
using UnityEngine;

namespace TALNENIX.UI
{
    public class RenewableCounterChecker : MonoBehaviour
    {
        public bool isActive = true;
        
        public List<RenewableCounterVariable> targetRenewableCounters;
        public GameObject targetToggleObject;
        
        private List<RenewableCounterVariable> _runtimeRenewableCounters;

        void Start()
        {
            _runtimeRenewableCounters = new List<RenewableCounterVariable>();
            
            foreach (var renewableCounter in targetRenewableCounters)
            {
                // A clone that is not a RenewableCounterVariable is added as null and later counts
                // as not ready.
                _runtimeRenewableCounters.Add(renewableCounter.runtimeClone as RenewableCounterVariable);
            }
        }

        protected virtual void Update()
        {
            if (isActive)
            {
                if (targetToggleObject)
                {
                    var check = false;

                    foreach (var renewableCounter in _runtimeRenewableCounters)
                    {
                        if (CheckIsWaitingToRefillDone(renewableCounter))
                        {
                            check = true;
                            break;
                        }
                    }
                    
                    targetToggleObject.SetActive(check);
                }
            }
            else
            {
                if (targetToggleObject)
                {
                    targetToggleObject.SetActive(false);
                }
            }
        }

        public virtual void ToggleActive(bool value)
        {
            isActive = value;
        }

        protected virtual bool CheckIsWaitingToRefillDone(RenewableCounterVariable renewableCounter)
        {
            // The list holds the runtime clones (Start), which have no clone of their own.
            if (!renewableCounter)
                return false;

            var remainTime = renewableCounter.RemainTimeToRefill();
            // A count of 2 with 30 seconds to refill is ready, a count of 0 with 30 seconds left
            // is not, and a count of 0 with 0 seconds left is ready.
            return renewableCounter.RemainCount > 0 || !(remainTime > 0);
        }
    }
}
