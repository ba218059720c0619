/*
 * Defines a Timeline track for BossHealPercentClip, bound to a BossActor. When it builds its
 * mixer, it labels each clip with its heal amount as a percentage, so healAmount 0.5 shows as 50%,
 * and then returns the mixer that applies the heals.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

using DG.Tweening;
using System.ComponentModel;

namespace TALNENIX
{
    [TrackColor(0.3f, 0.9f, 0.7f)]
    [TrackClipType(typeof(BossHealPercentClip))]
    [TrackBindingType(typeof(World.BossActor))]
    [DisplayName("TALNENIX/Actor/Heal Percent")]
    public class BossHealPercentTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            // 트랙에 있는 모든 클립의 displayName을 현재 바인딩된 정보에 맞게 업데이트
            var clips = GetClips();
            foreach (var clip in clips)
            {
                BossHealPercentClip healClip = (BossHealPercentClip)clip.asset;

                clip.displayName = $"회복({healClip.healAmount * 100f}%)";
            }

            return ScriptPlayable<BossHealPercentMixerBehavior>.Create(graph, inputCount);
        }
    }
}
