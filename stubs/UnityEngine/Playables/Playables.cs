// Stand-in for Unity's Playables API (UnityEngine.Playables): playables, script playables, graphs,
// behaviours and playable assets. A playable is a handle to plain data (inputs, weights, time,
// duration, speed, play state); graphs are never evaluated, so behaviours run only when a director,
// a test or the game calls them. A director's root playable reads and writes the director's clock.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    /// <summary>What a director passes to a behaviour each frame. Settable so a test can act as the director.</summary>
    public partial struct FrameData
    {
        public ulong frameId { get; set; }
        public float deltaTime { get; set; }
        public PlayState effectivePlayState { get; set; }
    }

    /// <summary>The data behind a playable handle.</summary>
    internal partial class PlayableNode
    {
        internal PlayableGraphData graph;
        internal PlayableBehaviour behaviour;
        internal Playable[] inputs;
        internal float[] weights;
        internal double time;
        internal double duration = double.MaxValue;
        internal double speed = 1;
        internal PlayState state = PlayState.Playing;
        internal bool done;

        internal virtual double Time { get => time; set => time = value; }
        internal virtual double Duration => duration;
        internal virtual double Speed { get => speed; set => speed = value; }
        internal virtual bool IsDone => done;
    }

    public partial interface IPlayable
    {
        internal PlayableNode Node { get; }
    }

    public partial struct Playable : IPlayable, IEquatable<Playable>
    {
        internal readonly PlayableNode node;

        internal Playable(PlayableNode node) => this.node = node;

        PlayableNode IPlayable.Node => node;

        public static Playable Null => default;

        public bool Equals(Playable other) => node == other.node;
        public override bool Equals(object obj) => obj is Playable p && Equals(p);
        public override int GetHashCode() => node == null ? 0 : node.GetHashCode();
    }

    public partial struct ScriptPlayable<T> : IPlayable where T : PlayableBehaviour, new()
    {
        readonly PlayableNode node;

        ScriptPlayable(PlayableNode node) => this.node = node;

        PlayableNode IPlayable.Node => node;

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) => Create(graph, new T(), inputCount);

        /// <summary>The behaviour is a copy of the template (its fields copied as they are).</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            var behaviour = template == null ? new T() : (T)template.CloneBehaviour();
            var node = new PlayableNode { graph = graph.data, behaviour = behaviour, inputs = new Playable[inputCount], weights = new float[inputCount] };
            graph.data?.nodes.Add(node);
            return new ScriptPlayable<T>(node);
        }

        public T GetBehaviour() => node?.behaviour as T;

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable(playable.node);

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (playable.node != null && playable.node.behaviour != null && !(playable.node.behaviour is T))
                throw new InvalidCastException($"Can't cast a playable of {playable.node.behaviour.GetType().Name} to ScriptPlayable<{typeof(T).Name}>.");
            return new ScriptPlayable<T>(playable.node);
        }
    }

    /// <summary>The members Unity offers on every kind of playable.</summary>
    public static partial class PlayableExtensions
    {
        /// <summary>
        /// Members below give zero, Null, Paused or false for a null playable and ignore setters on
        /// one; Unity throws for an invalid playable.
        /// </summary>
        static PlayableNode NodeOf<U>(U playable) where U : struct, IPlayable => playable.Node;

        public static PlayableGraph GetGraph<U>(this U playable) where U : struct, IPlayable => new PlayableGraph(NodeOf(playable)?.graph);

        public static int GetInputCount<U>(this U playable) where U : struct, IPlayable => NodeOf(playable)?.inputs?.Length ?? 0;

        public static Playable GetInput<U>(this U playable, int inputIndex) where U : struct, IPlayable
        {
            var node = NodeOf(playable);
            return node?.inputs != null && inputIndex >= 0 && inputIndex < node.inputs.Length ? node.inputs[inputIndex] : Playable.Null;
        }

        public static float GetInputWeight<U>(this U playable, int inputIndex) where U : struct, IPlayable
        {
            var node = NodeOf(playable);
            return node?.weights != null && inputIndex >= 0 && inputIndex < node.weights.Length ? node.weights[inputIndex] : 0f;
        }

        public static double GetTime<U>(this U playable) where U : struct, IPlayable => NodeOf(playable)?.Time ?? 0;

        public static void SetTime<U>(this U playable, double value) where U : struct, IPlayable
        {
            var node = NodeOf(playable);
            if (node != null) node.Time = value;
        }

        public static double GetDuration<U>(this U playable) where U : struct, IPlayable => NodeOf(playable)?.Duration ?? 0;

        public static void SetSpeed<U>(this U playable, double value) where U : struct, IPlayable
        {
            var node = NodeOf(playable);
            if (node != null) node.Speed = value;
        }

        public static PlayState GetPlayState<U>(this U playable) where U : struct, IPlayable => NodeOf(playable)?.state ?? PlayState.Paused;

        public static void Pause<U>(this U playable) where U : struct, IPlayable
        {
            var node = NodeOf(playable);
            if (node != null) node.state = PlayState.Paused;
        }

        public static bool IsDone<U>(this U playable) where U : struct, IPlayable => NodeOf(playable)?.IsDone ?? false;
    }

    internal sealed partial class PlayableGraphData
    {
        internal readonly List<PlayableNode> nodes = new List<PlayableNode>();
        internal readonly List<PlayableNode> roots = new List<PlayableNode>();
        internal PlayableDirector resolver;
        internal bool valid = true;
    }

    public partial struct PlayableGraph
    {
        internal readonly PlayableGraphData data;

        internal PlayableGraph(PlayableGraphData data) => this.data = data;

        public bool IsValid() => data != null && data.valid;

        public Playable GetRootPlayable(int index) =>
            data != null && index >= 0 && index < data.roots.Count ? new Playable(data.roots[index]) : Playable.Null;
    }

    [Serializable]
    public abstract partial class PlayableBehaviour
    {
        internal PlayableBehaviour CloneBehaviour() => (PlayableBehaviour)MemberwiseClone();

        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnGraphStop(Playable playable) { }
        public virtual void OnPlayableDestroy(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void PrepareFrame(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
    }

    public abstract partial class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);

        /// <summary>Length in seconds; an asset that does not say plays without end.</summary>
        public virtual double duration => double.PositiveInfinity;
    }
}
