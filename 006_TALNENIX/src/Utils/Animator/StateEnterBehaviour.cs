/*
 * Whenever the animator enters the state this is attached to, it runs the parameterless callback
 * first, then the one taking the state info; either may be null.
 */
using System;
using UnityEngine;

namespace Utils.Animator
{
    public class StateEnterBehaviour : StateMachineBehaviour
    {
        public Action<AnimatorStateInfo> CallbackWithStateInfo;
        public Action Callback;
        
        public override void OnStateEnter(UnityEngine.Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Callback?.Invoke();
            CallbackWithStateInfo?.Invoke(stateInfo);
        }
    }
}
