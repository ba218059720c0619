using System;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    /// <summary>
    /// This track is used to schedule the playback of VideoScriptPlayableAsset. It will orchestrate the preparing and stopping
    /// of a video via script.
    /// </summary>
    [Serializable]
    [TrackClipType(typeof(VideoScriptPlayableAsset))]
    public class VideoScriptPlayableTrack : TrackAsset
    {
        /// <summary>
        /// Creates a Playable asset that scheduled the playback VideoScriptPlayableAsset referenced a on the timeline.
        /// </summary>
        /// <param name="graph"> The point of ownership for the Playable asset.</param>
        /// <param name="go"> The GameObject that the PlayableDirector this track belongs to is attached to.</param>
        /// <param name="inputCount">The number of inputs the Playable asset can have.</param>
        /// <returns> A Playable asset that schedules the playback of VideoScriptPlayableAsset referenced on the timeline.</returns>
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            // The scheduler reads time from this director on every frame. It is null if the
            // GameObject has none.
            var playableDirector = go.GetComponent<PlayableDirector>();

            // Creates one input per clip. The scheduler maps input i to the i-th clip from
            // GetClips, so their orders must line up.
            var scriptPlayable = ScriptPlayable<VideoSchedulerPlayableBehaviour>.Create(graph, inputCount);
            VideoSchedulerPlayableBehaviour scheduler = scriptPlayable.GetBehaviour();
            // The director and clips are set only here. Without them, PrepareFrame exits early.
            if (scheduler != null)
            {
                scheduler.director = playableDirector;
                scheduler.clips = GetClips();
            }

            return scriptPlayable;
        }
    }
}
