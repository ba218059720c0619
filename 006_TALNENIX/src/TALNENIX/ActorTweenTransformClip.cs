/*
 * Declares the Timeline clip type whose playables carry ActorTweenTransformBehavior tween
 * settings.
 */
using UnityEngine;
using UnityEngine.Timeline;
using TweenPlayables;
using UnityEngine.Playables;

namespace TALNENIX
{
    [System.Serializable]
    public class ActorTweenTransformClip: TweenAnimationClip<ActorTweenTransformBehavior>
    {
    }
}
