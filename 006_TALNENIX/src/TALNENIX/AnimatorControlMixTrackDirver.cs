/*
 * Lets a Timeline track send one Animator command per clip: set a bool, int or float parameter,
 * fire a trigger, or play a state. AnimatorControlClip holds the command as edited and copies it
 * into an AnimatorControlBehavior when the graph is built. AnimatorControlMixerBehavior then scans
 * those behaviours every frame and fires each one on the first frame its clip has weight. The
 * behaviour's commandExecuted flag is the state the two share: it keeps each command to a single
 * firing until the behaviour clears it. In play mode the command goes to the Animator bound to the
 * track; in edit mode the mixer only builds a description string and passes it to D.Log.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

using MoreMountains.TopDownEngine;

using Dradaria;
using System;

namespace TALNENIX
{
    [Serializable]
    public class AnimatorControlBehavior : PlayableBehaviour
    {
        [Tooltip("Animator에 수행할 작업 타입")]
        public ActionType actionType;

        [Tooltip("Animator 파라미터 이름 (Bool, Int, Float, Trigger)")] public string parameterName;

        [Tooltip("Bool 값")] public bool boolValue;

        [Tooltip("Int 값")] public int intValue;

        [Tooltip("Float 값")] public float floatValue;

        /// <summary>
        /// stateName, layerIndex and normalizedTime are read only for PlayState, which passes all
        /// three to Animator.Play; the other actions use parameterName with their matching value
        /// field.
        /// </summary>
        [Tooltip("플레이할 스테이트 이름")] public string stateName;

        [Tooltip("레이어 인덱스 (PlayState 시 사용)")] public int layerIndex;

        [Tooltip("시작 시간 (0~1)")] public float normalizedTime;

        // 명령어가 실행되었는지 여부를 추적
        [HideInInspector] public bool commandExecuted = false;

        /// <summary>
        /// Re-arms the command so the mixer fires it again the next time the clip has weight; when
        /// nothing has fired yet, this does nothing.
        /// </summary>
        public virtual void Reset()
        {
            if (!commandExecuted)
                return;

            commandExecuted = false;
        }
        /// <summary>
        /// Clearing the flag on graph start and stop means a replayed or rebuilt timeline fires
        /// each command again instead of inheriting the flag from the last run.
        /// </summary>
        public override void OnGraphStart(Playable playable) => Reset();
        public override void OnGraphStop(Playable playable) => Reset();

        public override void OnBehaviourPause(Playable playable, FrameData info)
        {
            double duration = playable.GetDuration();
            double time = playable.GetTime() + info.deltaTime;
            // Re-arms only when the clip was left by playing through its end, or when the whole
            // timeline is done. Example: with duration 2.0, local time 1.98 and a frame delta of
            // 0.033, the sum is 2.013, which is greater than 2.0, so the flag clears. If the clip
            // is left early at local time 1.0 and the timeline is not done, commandExecuted stays
            // true and the command does not fire again on re-entry.
            if ((info.effectivePlayState == PlayState.Paused && time > duration) || playable.GetGraph().GetRootPlayable(0).IsDone())
                Reset();
        }

        public enum ActionType
        {
            SetBool, // Animator.SetBool
            SetTrigger, // Animator.SetTrigger
            SetInt, // Animator.SetInteger
            SetFloat, // Animator.SetFloat
            PlayState, // Animator.Play
        }
    }

    [System.Serializable]
    public class AnimatorControlClip : PlayableAsset, ITimelineClipAsset
    {
        [HideInInspector] public AnimatorControlBehavior template = new AnimatorControlBehavior();

        public AnimatorControlBehavior.ActionType actionType;

        [Tooltip("Animator 파라미터 이름 (Bool, Int, Float, Trigger)")]
        public string parameterName = "";

        public bool boolValue = false;

        public int intValue = 0;

        public float floatValue = 0f;

        [Tooltip("플레이할 스테이트 이름")]
        public string stateName = "";

        [Tooltip("레이어 인덱스 (PlayState 시 사용)")]
        public int layerIndex = 0;

        [Tooltip("시작 시간 (0~1)")]
        public float normalizedTime = 0f;

        /// <summary>
        /// With ClipCaps.None the clip cannot blend with its neighbours, so the mixer sees it as
        /// either active or inactive rather than partly weighted.
        /// </summary>
        public ClipCaps clipCaps => ClipCaps.None;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            // Creates the behaviour from the template and then writes every command field from
            // this clip over it, so each clip carries its own values into the graph.
            var playable = ScriptPlayable<AnimatorControlBehavior>.Create(graph, template);
            var behavior = playable.GetBehaviour();
            behavior.actionType = actionType;
            behavior.parameterName = parameterName;
            behavior.boolValue = boolValue;
            behavior.intValue = intValue;
            behavior.floatValue = floatValue;
            behavior.stateName = stateName;
            behavior.layerIndex = layerIndex;
            behavior.normalizedTime = normalizedTime;
            return playable;
        }
    }

    public class AnimatorControlMixerBehavior : PlayableBehaviour
    {
        private bool firstFrameHappened;

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            if (!firstFrameHappened)
                firstFrameHappened = true;

            // Binding 객체를 Animator로 직접 캐스팅
            var trackAnimator = playerData as Animator;

            // 현재 트랙 내부에 포함된 모든 클립에 대해 명령어 실행
            if (Application.isPlaying)
            {
                // Play mode drives the real Animator; edit mode only describes the command, so
                // evaluating the timeline in the editor never changes Animator parameters.
                ProcessPlayModeFrame(playable, trackAnimator);
                return;
            }
            else
            {
                ProcessEditModeFrame(playable, trackAnimator);
                return;
            }
        }

        private void ProcessPlayModeFrame(Playable playable, Animator trackAnimator)
        {
            int inputCount = playable.GetInputCount();
            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                // The cast assumes every input came from AnimatorControlClip, which is the only
                // clip type the track's TrackClipType attribute allows.
                var inputPlayable = (ScriptPlayable<AnimatorControlBehavior>)playable.GetInput(i);
                var behavior = inputPlayable.GetBehaviour();

                // A command fires on the first frame its clip has any weight and is skipped on all
                // later frames until the behaviour resets.
                if (inputWeight > 0 && !behavior.commandExecuted)
                {
                    var boundAnimator = trackAnimator;

                    if (boundAnimator != null)
                    {
                        // Animator 처리만 담당
                        switch (behavior.actionType)
                        {
                            case AnimatorControlBehavior.ActionType.SetBool:
                                // A null or empty parameter name skips the Animator call;
                                // PlayState checks stateName instead.
                                if (!string.IsNullOrEmpty(behavior.parameterName))
                                {
                                    boundAnimator.SetBool(behavior.parameterName, behavior.boolValue);
                                }
                                break;

                            case AnimatorControlBehavior.ActionType.SetTrigger:
                                if (!string.IsNullOrEmpty(behavior.parameterName))
                                {
                                    boundAnimator.SetTrigger(behavior.parameterName);
                                }
                                break;

                            case AnimatorControlBehavior.ActionType.SetInt:
                                if (!string.IsNullOrEmpty(behavior.parameterName))
                                {
                                    boundAnimator.SetInteger(behavior.parameterName, behavior.intValue);
                                }
                                break;

                            case AnimatorControlBehavior.ActionType.SetFloat:
                                if (!string.IsNullOrEmpty(behavior.parameterName))
                                {
                                    boundAnimator.SetFloat(behavior.parameterName, behavior.floatValue);
                                }
                                break;

                            case AnimatorControlBehavior.ActionType.PlayState:
                                if (!string.IsNullOrEmpty(behavior.stateName))
                                {
                                    // Starts the named state on the given layer at normalizedTime,
                                    // so a value of 0.5 begins halfway through the state.
                                    boundAnimator.Play(behavior.stateName, behavior.layerIndex, behavior.normalizedTime);
                                }
                                break;
                        }
                    }

                    // The flag is set even when no Animator is bound or the name is empty, so a
                    // clip that could not act does not retry on later frames.
                    behavior.commandExecuted = true;
                }
            }
        }

        private void ProcessEditModeFrame(Playable playable, Animator trackAnimator)
        {
            int inputCount = playable.GetInputCount();
            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                var inputPlayable = (ScriptPlayable<AnimatorControlBehavior>)playable.GetInput(i);
                var behavior = inputPlayable.GetBehaviour();

                if (inputWeight > 0 && !behavior.commandExecuted)
                {
                    var boundAnimator = trackAnimator;

                    // Animator 정보 로그 출력
                    var actionText = $"{behavior.actionType}";
                    // Builds the description text. For example, SetBool with parameter IsRunning
                    // and value true gives "SetBool(IsRunning = True)", and PlayState gives
                    // "PlayState(Idle, Layer:0, Time:0)".
                    switch (behavior.actionType)
                    {
                        case AnimatorControlBehavior.ActionType.SetBool:
                            actionText += $"({behavior.parameterName} = {behavior.boolValue})";
                            break;
                        case AnimatorControlBehavior.ActionType.SetTrigger:
                            actionText += "(" + behavior.parameterName + ")";
                            break;
                        case AnimatorControlBehavior.ActionType.SetInt:
                            actionText += $"({behavior.parameterName} = {behavior.intValue})";
                            break;
                        case AnimatorControlBehavior.ActionType.SetFloat:
                            actionText += $"({behavior.parameterName} = {behavior.floatValue})";
                            break;
                        case AnimatorControlBehavior.ActionType.PlayState:
                            actionText += $"({behavior.stateName}, Layer:{behavior.layerIndex}, Time:{behavior.normalizedTime})";
                            break;
                    }

                    if (boundAnimator != null)
                    {
                        var animatorName = boundAnimator.name;
                        // The text is prefixed with the bound Animator's name, or with a no-target
                        // marker when the track has no binding.
                        D.Log($"Animator: {animatorName} - {actionText}");
                    }
                    else
                    {
                        D.Log($"Animator: !타겟 없음! - {actionText}");
                    }

                    // Edit mode uses the same once-per-clip flag, so each clip produces one
                    // message until its behaviour resets.
                    behavior.commandExecuted = true;
                }
            }
        }

        public override void OnPlayableDestroy(Playable playable)
        {
            if (!Application.isPlaying)
                firstFrameHappened = false;
        }
    }
}
