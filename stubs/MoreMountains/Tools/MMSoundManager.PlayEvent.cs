// Stand-in for MoreMountains' MMSoundManagerSoundPlayEvent short form: a clip on a track at a
// location, with the default play options.
using UnityEngine;

namespace MoreMountains.Tools
{
    public partial struct MMSoundManagerSoundPlayEvent
    {
        public static AudioSource Trigger(AudioClip clip, MMSoundManager.MMSoundManagerTracks track, Vector3 location)
        {
            var options = MMSoundManagerPlayOptions.Default;
            options.MmSoundManagerTrack = track;
            options.Location = location;
            return Trigger(clip, options);
        }
    }
}
