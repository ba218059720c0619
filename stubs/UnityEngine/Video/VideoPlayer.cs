// Stand-in for UnityEngine.Video.VideoPlayer: play state and direct audio volumes held as data;
// nothing is decoded or shown.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public partial class VideoPlayer : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<ushort, float> volumes = new Dictionary<ushort, float>();
        bool playingValue;

        public bool isPlaying => playingValue && isActiveAndEnabled;
        public void Play() => playingValue = true;
        public void Stop() => playingValue = false;
        public void SetDirectAudioVolume(ushort trackIndex, float volume) => volumes[trackIndex] = volume;
        public float GetDirectAudioVolume(ushort trackIndex) => volumes.TryGetValue(trackIndex, out var v) ? v : 1f;
    }
}
