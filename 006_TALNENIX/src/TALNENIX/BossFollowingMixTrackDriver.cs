/*
 * Provides the clip and mixer for the boss-following track. BossFollowingClip copies its settings
 * into a BossFollowingBehavior, along with the clip's start and end times that BossFollowingTrack
 * stores on it. In play mode, the mixer asks the bound BossActor to follow on every frame a clip
 * has weight. It can jump the whole timeline to the clip's end when Following returns false, and
 * it stops the boss's movement when no clip is active. In edit mode it only passes a status
 * message per input to D.Log.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

using Dradaria;

using DG.Tweening;

using MoreMountains.Feedbacks;
using System;

using TALNENIX.Common;

namespace TALNENIX
{         
    [System.Serializable]
    public class BossFollowingClip : PlayableAsset, ITimelineClipAsset
    {
        [HideInInspector] public BossFollowingBehavior template = new BossFollowingBehavior();

        public AnimationFollowingType type = AnimationFollowingType.CENTER;

        public float speedFactor = 1f;

        public bool shouldSkip = true;

        public float threshhold = 10f;

        public Vector2 offset;

        public bool faceToHero = false;

        /// <summary>
        /// These are not edited in the inspector; BossFollowingTrack writes the clip's timeline
        /// start and end here each time it builds its mixer.
        /// </summary>
        [HideInInspector] public double clipStart = 0, clipEnd = 0;

        public ClipCaps clipCaps => ClipCaps.None;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<BossFollowingBehavior>.Create(graph, template);
            var behavior = playable.GetBehaviour();
            behavior.type = type;
            behavior.speedFactor = speedFactor;
            behavior.shouldSkip = shouldSkip;
            behavior.threshhold = threshhold;
            behavior.offset = offset;
            behavior.faceToHero = faceToHero;

            behavior.clipStart = clipStart;
            behavior.clipEnd = clipEnd;

            return playable;
        }
    }

    public class BossFollowingMixerBehavior : PlayableBehaviour
    {
        private TALNENIX.World.BossActor targetBinding;

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            // A track bound to something other than a BossActor gives null here, which the
            // play-mode loop treats as having no target.
            targetBinding = playerData as TALNENIX.World.BossActor;

            if (Application.isPlaying)
            {
                ProcessPlayModeFrame(playable);
                return;
            }
            else
            {
                ProcessEditModeFrame(playable);
                return;
            }
        }

        private void ProcessPlayModeFrame(Playable playable)
        {
            int inputCount = playable.GetInputCount();
            bool anyActive = false;
            // This first pass only checks whether any clip has weight, so the stop decision below
            // considers the whole track rather than just the current input.
            for (int j = 0; j < inputCount; j++)
                if (playable.GetInputWeight(j) > 0) anyActive = true;
            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                var inputPlayable = (ScriptPlayable<BossFollowingBehavior>)playable.GetInput(i);
                var behavior = inputPlayable.GetBehaviour();

                if (behavior != null && inputWeight > 0 && targetBinding != null)
                {
                    // Unlike the one-shot tracks, Following is called on every frame while the
                    // clip has weight. When it returns false and shouldSkip is set, the root
                    // playable's time is moved to this clip's end. For example, a clip from 3.0 to
                    // 5.5 that gets false at 3.2 jumps the whole timeline to 5.5.
                    if (!targetBinding.Following(behavior.speedFactor, behavior.type, behavior.offset, behavior.threshhold, behavior.faceToHero) && behavior.shouldSkip)
                    {
                        var graph = playable.GetGraph();
                        var rootPlayable = graph.GetRootPlayable(0);
                        rootPlayable.SetTime(behavior.clipEnd);
                    }
                }
                else
                {
                    // Runs for every input without weight; the boss's movement is stopped only
                    // while no clip on the track has weight.
                    if (targetBinding != null && !anyActive)
                        targetBinding.StopMovement();
                    if (targetBinding == null)
                    {
                        // With no binding, every input falls into this branch, so D.LogWarning is
                        // called once per input on every frame.
                        D.LogWarning($"BossFollowingMixerBehavior: Target binding is null for input {i}");
                    }
                    if (behavior == null)
                    {
                        D.LogWarning($"BossFollowingMixerBehavior: Input is null for input {i}");
                    }
                }
            }
        }

        private void ProcessEditModeFrame(Playable playable)
        {
            int inputCount = playable.GetInputCount();
            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                var inputPlayable = (ScriptPlayable<BossFollowingBehavior>)playable.GetInput(i);
                var behavior = inputPlayable.GetBehaviour();

                // Edit mode ignores the binding and sends one message per input on every evaluated
                // frame; the text depends only on whether that input has weight.
                if (inputWeight > 0)
                {
                    D.Log("Hero 쫓는 중");
                }
                else
                {
                    D.Log("Hero 쫓는 중 아님");
                }
            }
        }
    }
}
