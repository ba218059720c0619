// Stand-in for Unity's AudioSource, AudioRolloffMode and UnityEngine.Audio's AudioMixerGroup:
// play state and settings are held as data; nothing sounds. A playing source's time
// advances with the player loop until its clip ends (unless it loops).
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public partial class AudioSource : Behaviour
    {
        static readonly List<AudioSource> playing = new List<AudioSource>();
        static bool hooked;
        bool playingValue;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float time { get; set; }
        /// <summary>
        /// Assumes 44100 samples a second, where Unity counts samples at the clip's own frequency.
        /// </summary>
        public int timeSamples => (int)(time * 44100f);
        public bool isPlaying => playingValue && this != null && isActiveAndEnabled;

        public void Play()
        {
            time = 0f;
            playingValue = true;
            if (!hooked)
            {
                hooked = true;
                Engine.Register(LoopStage.Update, Advance);
                Engine.OnReset += () => playing.Clear();
            }
            if (!playing.Contains(this)) playing.Add(this);
        }

        public void Stop()
        {
            playingValue = false;
            playing.Remove(this);
        }

        public void Pause() => playingValue = false;

        public void UnPause()
        {
            float t = time;
            Play();
            time = t;
        }

        static void Advance()
        {
            foreach (var s in playing.ToArray())
            {
                if (s == null) { playing.Remove(s); continue; }
                if (!s.playingValue || !s.isActiveAndEnabled) continue;
                s.time += Time.deltaTime * Mathf.Abs(s.pitch);
                float length = s.clip != null ? s.clip.length : 0f;
                if (s.time < length) continue;
                if (s.loop && length > 0f) s.time %= length;
                else s.Stop();
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixerGroup : Object { }
}
