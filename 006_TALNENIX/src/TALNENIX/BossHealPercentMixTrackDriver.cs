/*
 * Provides the clip and mixer for the boss heal track. BossHealPercentClip copies its healAmount
 * into the behaviour's healPercent. BossHealPercentMixerBehavior applies it once, through
 * ReceiveHealthPercent on the bound BossActor, on the first frame each clip has weight. In edit
 * mode the same once-per-clip check only sends a percentage message to D.Log.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

using Dradaria;

using DG.Tweening;

using MoreMountains.Feedbacks;
using Abu;
using System;

using TALNENIX.World;


namespace TALNENIX
{
    [System.Serializable]
    public class BossHealPercentClip : PlayableAsset, ITimelineClipAsset
    {
        [HideInInspector]
        public BossHealPercentBehavior template = new BossHealPercentBehavior();

        /// <summary>
        /// Treated as a fraction by the label and the message, which multiply it by 100: 0.25 is
        /// shown as 25%.
        /// </summary>
        public float healAmount;

        public ClipCaps clipCaps => ClipCaps.None;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<BossHealPercentBehavior>.Create(graph, template);
            var behavior = playable.GetBehaviour();
            behavior.healPercent = healAmount;

            return playable;
        }
    }
    public class BossHealPercentMixerBehavior : PlayableBehaviour
    {
        private BossActor _targetBinding;

        private bool firstFrameHappened;

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            _targetBinding = playerData as BossActor;

            if (!firstFrameHappened)
                firstFrameHappened = true;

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
            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                var inputPlayable = (ScriptPlayable<BossHealPercentBehavior>)playable.GetInput(i);
                var behavior = inputPlayable.GetBehaviour();

                // Each behaviour heals at most once, because none of these types clears the flag
                // set below.
                if (inputWeight > 0 && !behavior.commandExecuted)
                {
                    // The fraction is passed unchanged, so a clip labelled 25% passes 0.25.
                    _targetBinding.ReceiveHealthPercent(behavior.healPercent);

                    behavior.commandExecuted = true;
                }
            }
        }

        private void ProcessEditModeFrame(Playable playable)
        {
            int inputCount = playable.GetInputCount();
            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                var inputPlayable = (ScriptPlayable<BossHealPercentBehavior>)playable.GetInput(i);
                var behavior = inputPlayable.GetBehaviour();

                if (inputWeight > 0 && !behavior.commandExecuted)
                {
                    // Multiplies by 100 for display, so 0.25 appears as 25; setting the flag
                    // limits this to one message per clip.
                    D.Log($"체력 회복 {behavior.healPercent * 100f}%");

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
