/*
 * Plays, stops or keeps looping a referenced MMF_Player from timeline clips. Each clip resolves
 * the player and copies its condition and autoStop into a behaviour. The mixer runs Play and Stop
 * once on the first frame a clip has weight, while Loop is rechecked every frame and restarts the
 * player whenever it is not playing. When the clip ends or the graph starts or stops, the
 * behaviour clears its executed mark and, in play mode with autoStop set, stops the player. Edit
 * mode never touches the player and only hands a description to D.Log.
 */
using System.ComponentModel;
using MoreMountains.Feedbacks;
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;
using Dradaria;

namespace TALNENIX
{
    public class FeedbackBehavior : PlayableBehaviour
    {
        public enum Condition
        {
            Play,
            Stop,
            Loop,
        }

        public Condition condition = Condition.Play;
        public MMF_Player feedback = null;
        /// <summary>
        /// When true, Reset stops the player once the clip ends, so a looping or long feedback does
        /// not outlive its clip.
        /// </summary>
        public bool autoStop = false;
        [HideInInspector]
        public bool commandExecuted = false;

        /// <summary>
        /// Returns early unless a command ran, so graph start and stop never stop a player this
        /// clip did not start.
        /// </summary>
        public virtual void Reset()
        {
            if (!commandExecuted)
            {
                return;
            }

            if (Application.isPlaying)
            {
                if (autoStop && feedback)
                {
                    feedback.StopFeedbacks();
                }
            }
            else
            {
                if (feedback)
                {
                    D.Log($"{feedback.name} : 실행 종료");
                }
            }
            
            commandExecuted = false;
        }

        public override void OnGraphStart(Playable playable)
        {
            Reset();
        }

        public override void OnGraphStop(Playable playable)
        {
            Reset();
        }

        public override void OnBehaviourPause(Playable playable, FrameData info)
        {
            var duration = playable.GetDuration();
            var time = playable.GetTime() + info.deltaTime;

            // Fires when the clip plays past its end or the root playable is done; with duration
            // 1, time 0.99 and deltaTime 0.02, the sum 1.01 exceeds it.
            if (info.effectivePlayState == PlayState.Playing && time > duration || playable.GetGraph().GetRootPlayable(0).IsDone())
            {
                Reset();
            }
        }
    }

    [System.Serializable]
    public class FeedbackClip : PlayableAsset, ITimelineClipAsset
    {
        [HideInInspector] public FeedbackBehavior template = new FeedbackBehavior();
        public ExposedReference<MMF_Player> feedback;

        public FeedbackBehavior.Condition condition = FeedbackBehavior.Condition.Play;
        public bool autoStop = false;

        /// <summary>
        /// Blending lets clips overlap; since the mixer only checks that weight is above zero,
        /// every overlapping clip acts.
        /// </summary>
        public ClipCaps clipCaps => ClipCaps.Blending;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var inst = ScriptPlayable<FeedbackBehavior>.Create(graph, template, 0);
            var j = inst.GetBehaviour();
            j.condition = condition;
            j.feedback = feedback.Resolve(graph.GetResolver());
            j.autoStop = autoStop;

            return inst;
        }
    }

    public class FeedbackMixerBehavior : PlayableBehaviour
    {
        private bool firstFrameHappened;

        public override void ProcessFrame(Playable playable,  FrameData info, object playerData)
        {
            if (!firstFrameHappened)
            {
                firstFrameHappened = true;
            }

            if (Application.isPlaying)
            {
                ProcessPlayModeFrame(playable);
            }
            else
            {
                ProcessEditModeFrame(playable);
            }
        }

        private void ProcessPlayModeFrame(Playable playable)
        {
            int inputCount = playable.GetInputCount();

            for (int i = 0; i < inputCount; ++i)
            {
                float weight = playable.GetInputWeight(i);
                var inputPlayable = (ScriptPlayable<FeedbackBehavior>)playable.GetInput(i);
                var playerData = inputPlayable.GetBehaviour();

                // Loop with a player passes this check every frame the clip has weight. With no
                // player, the check passes only while commandExecuted is false, so the warning
                // below appears once per activation.
                if (playerData != null && weight > 0 && (!playerData.commandExecuted ||
                    (playerData.condition == FeedbackBehavior.Condition.Loop && playerData.feedback != null)))
                {
                    playerData.commandExecuted = true;

                    if (playerData.feedback != null)
                    {
                        switch (playerData.condition)
                        {
                            case FeedbackBehavior.Condition.Play:
                                playerData.feedback.PlayFeedbacks();
                                break;
                            // Stop runs StopFeedbacks once per activation regardless of autoStop.
                            case FeedbackBehavior.Condition.Stop:
                                playerData.feedback.StopFeedbacks();
                                break;
                            case FeedbackBehavior.Condition.Loop:
                                if (!playerData.feedback.IsPlaying)
                                {
                                    playerData.feedback.PlayFeedbacks();
                                }

                                // Loop clips re-enter this case every frame, so the feedback
                                // restarts whenever it stops until the clip loses weight.
                                break;
                        }
                    }
                    else
                    {
                        D.LogWarning($"Feedback is null for input {i}");
                    }
                }
            }
        }

        private void ProcessEditModeFrame(Playable playable)
        {
            int inputCount = playable.GetInputCount();

            for (int i = 0; i < inputCount; ++i)
            {
                float weight = playable.GetInputWeight(i);
                var inputPlayable = (ScriptPlayable<FeedbackBehavior>)playable.GetInput(i);
                var playerData = inputPlayable.GetBehaviour();

                // Edit mode never calls the player, so previewing does not trigger feedbacks; when
                // a player is set, one line per activation goes to D.Log.
                if (weight > 0 && playerData.commandExecuted == false)
                {
                    if (playerData.feedback)
                    {
                        D.Log($"{playerData.feedback.name} : {playerData.condition.ToString()}");
                    }

                    playerData.commandExecuted = true;
                }
            }
        }

        public override void OnPlayableDestroy(Playable playable)
        {
            if (!Application.isPlaying)
            {
                firstFrameHappened = false;
            }
        }
    }

    [TrackClipType(typeof(FeedbackClip))]
    [DisplayName("TALNENIX/Actor/Feedback")]
    public class FeedbackTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            foreach (var clip in GetClips())
            {
                var audioClip = (FeedbackClip)clip.asset;

                // A clip whose player does not resolve keeps its existing display name.
                var feedback = audioClip.feedback.Resolve(graph.GetResolver());
                
                if (feedback)
                {
                    clip.displayName = $"{feedback.name} - {audioClip.condition.ToString()}";

                    // For example, a player named Hit with Loop and autoStop shows as Hit -
                    // Loop(Auto Stop).
                    if (audioClip.autoStop)
                    {
                        clip.displayName += "(Auto Stop)";
                    }
                }
            }
            
            return ScriptPlayable<FeedbackMixerBehavior>.Create(graph, inputCount);
        }
    }
}
