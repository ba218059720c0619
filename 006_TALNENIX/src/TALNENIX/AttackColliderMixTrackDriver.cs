/*
 * Provides the clip and mixer for the attack-collider track. When the graph is built, each
 * AttackColliderClip resolves its BossAttackCollider from an exposed reference and copies it, with
 * its condition, into an AttackColliderBehavior. AttackColliderMixerBehavior then calls the
 * collider's single-shot, start or stop method once per clip, on the first frame that clip has
 * weight. The behaviour's commandExecuted flag prevents repeats.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

using MoreMountains.TopDownEngine;

using Dradaria;

namespace TALNENIX
{
    public class AttackColliderClip : PlayableAsset, ITimelineClipAsset
    {
        [HideInInspector] public AttackColliderBehavior template = new AttackColliderBehavior();

        /// <summary>
        /// The scene object is stored on the PlayableDirector and resolved through
        /// graph.GetResolver(); an unassigned or unresolvable reference gives null, and the clip
        /// then does nothing.
        /// </summary>
        public ExposedReference<World.BossAttackCollider> targetComp;

        public AttackColliderBehavior.Condition condition = AttackColliderBehavior.Condition.Enable;

        public ClipCaps clipCaps => ClipCaps.None;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<AttackColliderBehavior>.Create(graph, template);
            var behavior = playable.GetBehaviour();
            behavior.condition = condition;
            behavior.targetComp = targetComp.Resolve(graph.GetResolver());
            return playable;
        }
    }
    public class AttackColliderMixerBehavior : PlayableBehaviour
    {
        private bool firstFrameHappened;

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            if (!firstFrameHappened)
                firstFrameHappened = true;

            // There is no Application.isPlaying check, so the collider methods are also called
            // when the timeline is evaluated in the editor.
            ProcessPlayModeFrame(playable);
            return;
        }

        private void ProcessPlayModeFrame(Playable playable)
        {
            int inputCount = playable.GetInputCount();
            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                var inputPlayable = (ScriptPlayable<AttackColliderBehavior>)playable.GetInput(i);
                var behavior = inputPlayable.GetBehaviour();

                if (inputWeight > 0 && !behavior.commandExecuted)
                {
                    var bossPowerGauge = behavior.targetComp;

                    if (bossPowerGauge)
                    {
                        // EnableOnce maps to OnSingleShoot, Enable to OnStartShooting, and Disable
                        // to OnStopShooting.
                        switch (behavior.condition)
                        {
                            case AttackColliderBehavior.Condition.EnableOnce:
                                {
                                    bossPowerGauge.OnSingleShoot();

                                    break;
                                }
                            case AttackColliderBehavior.Condition.Enable:
                                {
                                    bossPowerGauge.OnStartShooting();
                                    break;
                                }
                            case AttackColliderBehavior.Condition.Disable:
                                {
                                    bossPowerGauge.OnStopShooting();
                                    break;
                                }
                        }
                    }

                    // The flag is set even when there is no target, so a clip with a missing
                    // reference is not retried on later frames.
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
