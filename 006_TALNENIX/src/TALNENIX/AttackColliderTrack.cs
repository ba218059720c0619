/*
 * Defines a Timeline track for AttackColliderClip with no track binding; each clip names its own
 * BossAttackCollider. Before creating the mixer, it labels every clip whose reference resolves
 * with the collider's name and condition, such as "Collider - Enable". Clips whose reference does
 * not resolve keep their existing label.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using System.ComponentModel;

namespace TALNENIX
{
    [TrackColor(0.5f, 1.0f, 0.5f)]
    [TrackClipType(typeof(AttackColliderClip))]
    [DisplayName("TALNENIX/Actor/Attack Collider")]
    public class AttackColliderTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            // 트랙에 있는 모든 클립의 displayName을 현재 바인딩된 정보에 맞게 업데이트
            var clips = GetClips();
            foreach (var clip in clips)
            {
                // The cast relies on TrackClipType allowing only AttackColliderClip on this track.
                var bossPowerGaugeClip = (AttackColliderClip)clip.asset;
                var bosspowerGauge = bossPowerGaugeClip.targetComp.Resolve(graph.GetResolver());

                if (bosspowerGauge)
                {
                    clip.displayName = bosspowerGauge.name + " - " + bossPowerGaugeClip.condition.ToString();
                }
            }

            return ScriptPlayable<AttackColliderMixerBehavior>.Create(graph, inputCount);
        }
    }
}
