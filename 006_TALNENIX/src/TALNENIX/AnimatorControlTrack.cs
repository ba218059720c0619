/*
 * Defines a Timeline track whose clips are AnimatorControlClip and whose binding is an Animator.
 * While building its mixer, the track works out which Animator the clips will target: either the
 * director's binding for this track, or the current hero's animator in play mode. It then rewrites
 * every clip's displayName to show that target and the command. The mixer it returns reads the
 * binding from playerData on each frame, so the Animator found here affects only the labels.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using System.ComponentModel;

using Dradaria;
using TALNENIX.Manager;

namespace TALNENIX
{

    [TrackColor(0.7f, 0.3f, 0.3f)]
    [TrackClipType(typeof(AnimatorControlClip))]
    [TrackBindingType(typeof(Animator))]
    [DisplayName("TALNENIX/Actor/Animator Control")]
    public class AnimatorControlTrack : TrackAsset
    {
        /// <summary>
        /// Serialized per track, this chooses how the target Animator is found: Direct uses the
        /// director binding, and Hero uses the current hero's actor.
        /// </summary>
        [SerializeField] private AnimatorTargetType targetType = AnimatorTargetType.Direct;

        public AnimatorTargetType TargetType => targetType;

        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            var director = go.GetComponent<PlayableDirector>();

            Animator animator = null;
            switch (targetType)
            {
                case AnimatorTargetType.Direct:
                    // PlayableDirector의 바인딩에서 Animator 직접 가져오기
                    animator = director?.GetGenericBinding(this) as Animator;
                    break;

                case AnimatorTargetType.Hero:
                    // Hero의 Animator 가져오기
                    if (Application.isPlaying && CharacterManager.Instance?.CurrentHero is { } heroInfo && heroInfo.Actor != null)
                    {
                        animator = heroInfo.Actor._animator;
                    }
                    break;
            }

            // 트랙에 있는 모든 클립의 displayName을 현재 바인딩된 정보에 맞게 업데이트
            var clips = GetClips();
            foreach (var clip in clips)
            {
                var animatorClip = (AnimatorControlClip)clip.asset;
                var boundAnimator = animator; // 실행 중에 바인딩된 Animator

                // For example, PlayState with state Attack, layer 1 and time 0.5 gives
                // "PlayState(Attack)[L1][T0.50]". Layer 0 and time 0 are left out, which gives
                // just "PlayState(Attack)".
                string actionText = animatorClip.actionType.ToString();
                switch (animatorClip.actionType)
                {
                    case AnimatorControlBehavior.ActionType.SetBool:
                        actionText += $"({animatorClip.parameterName} = {animatorClip.boolValue})";
                        break;
                    case AnimatorControlBehavior.ActionType.SetTrigger:
                        actionText += "(" + animatorClip.parameterName + ")";
                        break;
                    case AnimatorControlBehavior.ActionType.SetInt:
                        actionText += $"({animatorClip.parameterName} = {animatorClip.intValue})";
                        break;
                    case AnimatorControlBehavior.ActionType.SetFloat:
                        actionText += $"({animatorClip.parameterName} = {animatorClip.floatValue})";
                        break;
                    case AnimatorControlBehavior.ActionType.PlayState:
                        actionText += "(" + animatorClip.stateName + ")";
                        if (animatorClip.layerIndex > 0) actionText += $"[L{animatorClip.layerIndex}]";
                        if (animatorClip.normalizedTime > 0f) actionText += $"[T{animatorClip.normalizedTime:F2}]";
                        break;
                }

                switch (targetType)
                {
                    case AnimatorTargetType.Direct:
                        if (boundAnimator != null)
                        {
                            var animatorName = boundAnimator.name;
                            // For example, an Animator on an object named Boss gives "Boss -
                            // SetTrigger(Hit)".
                            clip.displayName = $"{animatorName} - {actionText}";
                        }
                        else
                        {
                            clip.displayName = $"!Animator 필요!";
                        }
                        break;

                    case AnimatorTargetType.Hero:
                        // Hero clips get a fixed prefix whether or not the hero's animator was
                        // found.
                        clip.displayName = $"Hero - {actionText}";
                        break;
                }
            }

            return ScriptPlayable<AnimatorControlMixerBehavior>.Create(graph, inputCount);
        }
    }
}
