/*
 * Polls an IdleWorkData's runtime clone every frame. While active, it mirrors whether the maximum
 * reward is active onto a GameObject's active state and an Animator's Unlock bool. While inactive
 * it only hides the object and leaves the Animator as it is.
 */
using TALNENIX.Model;
using UnityEngine;

namespace TALNENIX.UI
{
    public class IdleWorkChecker : MonoBehaviour
    {
        public bool isActive = true;
        
        public IdleWorkData targetIdleWork;
        public GameObject targetToggleObject;
        public Animator targetAnimator;
        
        protected IdleWorkData _runtimeData;
        
        protected virtual void Update()
        {
            if (isActive)
            {
                var check = CheckIsMaxRewardReached();
                if (targetToggleObject)
                {
                    targetToggleObject.SetActive(check);
                }

                if (targetAnimator)
                {
                    targetAnimator.SetBool("Unlock", check);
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
        
        protected virtual bool CheckIsMaxRewardReached()
        {
            if (targetIdleWork == null)
                return false;
            
            // The cached clone is fetched again when none is held or when its initialGuid no
            // longer matches the assigned asset's guid, as happens after targetIdleWork is
            // swapped.
            if (_runtimeData == null || _runtimeData.initialGuid != targetIdleWork.guid)
            {
                _runtimeData = targetIdleWork.runtimeClone as IdleWorkData;
            }
            
            if (_runtimeData == null)
                return false;
            
            return _runtimeData.isMaxRewardActive();
        }
    }
}
