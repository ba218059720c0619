// Stand-in for the Spine runtime (Spine, Spine.Unity): a SkeletonGraphic whose animation state
// records which animation each track was set to play; nothing is animated or drawn.
using System.Collections.Generic;
using UnityEngine.UI;

namespace Spine
{
    /// <summary>A user event keyed in a Spine animation.</summary>
    public partial class Event { }

    public partial class Animation
    {
        public Animation(string name) => Name = name;

        public string Name { get; }
    }

    public partial class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
    }

    public partial class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>Replaces the track's animation with the named one.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>The entry playing on the track, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var entry) ? entry : null;
    }
}

namespace Spine.Unity
{
    public partial class SkeletonGraphic : MaskableGraphic
    {
        [System.NonSerialized] AnimationState state;

        public AnimationState AnimationState => state ??= new AnimationState();
    }
}
