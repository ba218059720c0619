/*
 * Plays a named Spine animation once, without looping, on track 0 of the SkeletonGraphic on the
 * same GameObject; calls made when that component is missing are ignored.
 */
using Spine.Unity;
using UnityEngine;

public class SkeletonAnimationHandler : MonoBehaviour
{
    protected SkeletonGraphic _skeletonGraphic;
    protected void Awake()
    {
        _skeletonGraphic = GetComponent<SkeletonGraphic>();
    }

    public virtual void Play(string stateNameToPlay)
    {
        if (_skeletonGraphic == null)
        {
            return;
        }
        
        _skeletonGraphic.AnimationState.SetAnimation(0, stateNameToPlay, false);
    }
}
