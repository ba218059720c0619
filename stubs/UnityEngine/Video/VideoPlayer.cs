// Stand-in for UnityEngine.Video.VideoPlayer: play state held as data; nothing is decoded, shown
// or heard.
namespace UnityEngine.Video
{
    public partial class VideoPlayer : Behaviour
    {
        bool playingValue;

        public bool isPlaying => playingValue && isActiveAndEnabled;
        public void Play() => playingValue = true;
        public void Stop() => playingValue = false;
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }
    }
}
