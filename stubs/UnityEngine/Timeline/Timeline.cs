// Stand-in for Unity Timeline (UnityEngine.Timeline): timeline assets, tracks, clips, clip caps and
// the track attributes. A track holds its clips as serialized data; nothing builds or evaluates a
// graph from them. A timeline's duration is its serialized fixed duration (no tracks are measured).
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps { None = 0, Blending = 1 << 4 }

    public partial interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    /// <summary>Collects the properties a track animates so the editor can restore them.</summary>
    public partial interface IPropertyCollector { }

    [Serializable]
    public partial class TimelineClip
    {
        [SerializeField] double m_Start;
        [SerializeField] double m_Duration;
        [SerializeField] Object m_Asset;
        [SerializeField] string m_DisplayName;

        public double start { get => m_Start; set => m_Start = value; }
        public double duration { get => m_Duration; set => m_Duration = value; }
        public double end => m_Start + m_Duration;
        public Object asset { get => m_Asset; set => m_Asset = value; }
        public string displayName { get => m_DisplayName; set => m_DisplayName = value; }
    }

    public abstract partial class TrackAsset : PlayableAsset
    {
        [SerializeField] List<TimelineClip> m_Clips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips() => m_Clips;

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) => Playable.Null;

        public virtual void GatherProperties(PlayableDirector director, IPropertyCollector driver) { }

        public sealed override Playable CreatePlayable(PlayableGraph graph, GameObject owner) =>
            CreateTrackMixer(graph, owner, m_Clips.Count);
    }

    public partial class TimelineAsset : PlayableAsset
    {
        [SerializeField] double m_FixedDuration;

        public override double duration => m_FixedDuration;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Null;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public partial class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public partial class TrackBindingTypeAttribute : Attribute
    {
        public TrackBindingTypeAttribute(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public partial class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b) { }
    }
}
