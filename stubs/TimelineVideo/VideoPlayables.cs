// Stand-in for the missing part of Unity Timeline's video sample (VideoPlayableBehaviour and
// VideoScriptPlayableAsset): a clip asset whose behaviour carries its preload time. Preparing and
// stopping a video do nothing here; no video is played.
using System;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [Serializable]
    public partial class VideoPlayableBehaviour : PlayableBehaviour
    {
        public double preloadTime;

        public void PrepareVideo() { }

        public void StopVideo() { }
    }

    [Serializable]
    public partial class VideoScriptPlayableAsset : PlayableAsset
    {
        public double preloadTime;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<VideoPlayableBehaviour>.Create(graph);
            playable.GetBehaviour().preloadTime = preloadTime;
            return playable;
        }
    }
}
