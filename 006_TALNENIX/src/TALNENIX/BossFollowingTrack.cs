/*
 * Defines a Timeline track for BossFollowingClip, bound to a BossActor. Each time it builds its
 * mixer, it stores every clip's start and end times on the clip asset; the clip copies them into
 * its behaviour for the mixer's skip jump. It also relabels each clip with its settings.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

using DG.Tweening;
using System.ComponentModel;

namespace TALNENIX
{
    [TrackColor(0.812f, 0.596f, 0.925f)]
    [TrackClipType(typeof(BossFollowingClip))]
    [TrackBindingType(typeof(World.BossActor))]
    [DisplayName("TALNENIX/Actor/Following Hero")]
    public class BossFollowingTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            // 트랙에 있는 모든 클립의 displayName을 현재 바인딩된 정보에 맞게 업데이트
            var clips = GetClips();
            foreach (var clip in clips)
            {
                BossFollowingClip followingClip = (BossFollowingClip)clip.asset;
                followingClip.clipStart = clip.start;
                followingClip.clipEnd = clip.end;

                // For example, CENTER with speedFactor 1.5 and shouldSkip on gives
                // "CENTER(1.5)[skip:True]"; CUSTOM_OFFSET also appends the offset vector.
                clip.displayName = $"{followingClip.type.ToString()}({followingClip.speedFactor})[skip:{followingClip.shouldSkip}]";
                if (followingClip.type == Common.AnimationFollowingType.CUSTOM_OFFSET)
                {
                    clip.displayName += $" - {followingClip.offset}";
                }
            }

            return ScriptPlayable<BossFollowingMixerBehavior>.Create(graph, inputCount);
        }
    }
}
