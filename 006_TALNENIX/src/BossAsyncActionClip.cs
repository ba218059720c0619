/*
 * Timeline clip asset that creates a BossAsyncActionBehavior playable from Template and copies the
 * target, clip bounds and request into it. ClipStart, ClipEnd and TrackTargetObject are plain
 * properties, not serialized fields, so whatever sets them must do so before the graph is built.
 */
using System;
using TALNENIX.Model;
using TALNENIX.World;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class BossAsyncActionClip : PlayableAsset, ITimelineClipAsset
{
    public BossAsyncActionBehavior Template = new BossAsyncActionBehavior();
    public double ClipStart { get; set; }
    public double ClipEnd { get; set; }
    public BossActor TrackTargetObject { get; set; }
    
    /// <summary>
    /// No clip capabilities, so the editor offers no blending, looping, speed or extrapolation for
    /// these clips.
    /// </summary>
    public ClipCaps clipCaps => ClipCaps.None;
    
    public RequestAsyncBossAction Request;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<BossAsyncActionBehavior>.Create(graph, Template);
        var templateBehavior = playable.GetBehaviour();

        templateBehavior.TargetObject = TrackTargetObject;
        templateBehavior.ClipStart = ClipStart;
        templateBehavior.ClipEnd = ClipEnd;
        templateBehavior.Request = Request;

        return playable;
    }
}
