using TALNENIX.World;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

/// <summary>
/// Track of BossAsyncActionClips bound to a boss: hands each clip its times and the bound boss
/// before the clips create their playables.
/// </summary>
[TrackClipType(typeof(BossAsyncActionClip))]
[TrackBindingType(typeof(BossActor))]
public class BossAsyncActionTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        var director = go != null ? go.GetComponent<PlayableDirector>() : null;
        var boss = director != null ? director.GetGenericBinding(this) as BossActor : null;

        foreach (var clip in GetClips())
        {
            var actionClip = (BossAsyncActionClip)clip.asset;
            actionClip.ClipStart = clip.start;
            actionClip.ClipEnd = clip.end;
            actionClip.TrackTargetObject = boss;
        }

        return ScriptPlayable<BossAsyncActionMixerBehavior>.Create(graph, inputCount);
    }
}
