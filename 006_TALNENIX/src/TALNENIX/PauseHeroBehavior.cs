/*
 * Pauses or resumes hero control and enemy movement from a Timeline track. Each clip copies
 * isPause and autoResume onto its behaviour. On the first frame a clip has weight, the mixer calls
 * HeroManager and EnemyManager in play mode, or only logs in edit mode, and then marks the clip
 * done. A clip with autoResume also resumes both managers when its behaviour is paused after
 * running past its end, or when the graph's root playable is done. The track labels each clip
 * Pause or Resume, with a suffix when auto-resume is on.
 */
using System;
using System.ComponentModel;
using TALNENIX.Manager;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Application = UnityEngine.Application;

namespace TALNENIX
{
    /// <summary>
    /// PlayableBehavior
    /// </summary>
    [Serializable]
    public class PauseHeroBehavior : PlayableBehaviour
    {
        public bool isPause;
        /// <summary>
        /// Read only by OnBehaviourPause. When it is false, a paused hero stays paused until some
        /// other clip resumes control.
        /// </summary>
        public bool autoResume;

        [HideInInspector] public bool commandExecuted;


        /// <summary>
        /// OnBehaviourPause also fires when the playhead leaves the clip early, for example when
        /// scrubbing. The time-against-duration check limits the resume to clips that actually
        /// reached their end.
        /// </summary>
        public override void OnBehaviourPause(Playable playable, FrameData info)
        {
            if (autoResume == false)
            {
                return;
            }

            double duration = playable.GetDuration();
            // This adds the current frame's delta so that a clip whose local time is just short of
            // its duration still counts as finished. Example: duration 2.0 and time 1.98 with
            // deltaTime 0.03 gives 2.01, which is greater than 2.0, so control resumes.
            double time = playable.GetTime() + info.deltaTime;

            // IsDone on the root playable covers the director reaching the end of the whole
            // timeline.
            if ((info.effectivePlayState == PlayState.Paused && time > duration) || playable.GetGraph().GetRootPlayable(0).IsDone())
            {
                if(Application.isPlaying)
                {
                    HeroManager.Instance.ResumeControl();
                    EnemyManager.Instance.UnfreezeAllEnemy();
                }
                else
                {
                    D.Log("Hero 자동 Resume");
                }
            }
        }
    }

    /// <summary>
    /// TimelineClip
    /// </summary>
    [Serializable]
    public class PauseHeroClip : PlayableAsset, ITimelineClipAsset
    {
        public bool isPause = true;
        public bool autoResume;

        public ClipCaps clipCaps
        {
            get { return ClipCaps.None; }
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            // No template is passed here, so the behaviour starts with defaults and gets only
            // isPause and autoResume copied from the clip.
            var playable = ScriptPlayable<PauseHeroBehavior>.Create(graph);
            var clone = playable.GetBehaviour();
            clone.isPause = isPause;
            clone.autoResume = autoResume;
            return playable;
        }
    }

    public class PauseHeroMixerBehavior : PlayableBehaviour
    {
        bool firstFrameHappened;

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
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

            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                ScriptPlayable<PauseHeroBehavior> inputPlayable =
                    (ScriptPlayable<PauseHeroBehavior>)playable.GetInput(i);
                PauseHeroBehavior input = inputPlayable.GetBehaviour();

                // The command fires once per playable: commandExecuted is set below and nothing
                // here clears it.
                if (inputWeight > 0f && !input.commandExecuted)
                {
                    if (input.isPause)
                    {
                        // Pausing always pairs hero control with freezing all enemies, and
                        // resuming with unfreezing them, so the two managers stay in step.
                        HeroManager.Instance.PauseControl();
                        EnemyManager.Instance.FreezeAllEnemy();
                    }
                    else
                    {
                        HeroManager.Instance.ResumeControl();
                        EnemyManager.Instance.UnfreezeAllEnemy();
                    }

                    input.commandExecuted = true;
                }
            }
        }

        private void ProcessEditModeFrame(Playable playable)
        {
            int inputCount = playable.GetInputCount();

            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                ScriptPlayable<PauseHeroBehavior> inputPlayable =
                    (ScriptPlayable<PauseHeroBehavior>)playable.GetInput(i);
                PauseHeroBehavior input = inputPlayable.GetBehaviour();

                if (inputWeight > 0f && !input.commandExecuted)
                {
                    D.Log(input.isPause ? "Hero Pause" : "Hero Resume");

                    input.commandExecuted = true;
                }
            }
        }

        public override void OnPlayableDestroy(Playable playable)
        {
            if (!Application.isPlaying) firstFrameHappened = false;
        }
    }


    [TrackClipType(typeof(PauseHeroClip))]
    [DisplayName("TALNENIX/Hero/Pause")]
    public class PauseHeroTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            var mixer = ScriptPlayable<PauseHeroMixerBehavior>.Create(graph, inputCount);
            var clips = GetClips();

            foreach (var clip in clips)
            {
                var script = (PauseHeroClip)clip.asset;
                // Example: isPause true with autoResume true gives "Pause(Auto Resume)", and
                // isPause false without it gives "Resume".
                clip.displayName = script.isPause ? "Pause" : "Resume";
                if (script.autoResume)
                {
                    clip.displayName += "(Auto Resume)";
                }
            }

            return mixer;
        }
    }
}
