using UnityEngine;
using UnityEngine.Serialization;

namespace Feedbacks.TALNENIX.Audio
{
    /// <summary>
    /// Order matters if values are serialized as integers; append new actions at the end.
    /// </summary>
    public enum TALNENIXSoundControlAction
    {
        Play,
        Stop,
        Pause,
        Resume,
        Mute,
        Unmute,
        Free,
    }
    /// <summary>
    /// Selects which playing sounds a control action applies to.
    /// </summary>
    public enum TALNENIXSoundTargetMode
    {
        AllSounds,    // Apply to all currently playing sounds
        SpecificIDs,  // Apply to sounds with specific IDs
        SpecificClip
    }

}
