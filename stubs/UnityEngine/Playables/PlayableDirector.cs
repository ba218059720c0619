// Stand-in for Unity's PlayableDirector: plays a playable asset as a clock. Play makes it Playing and
// builds an (unevaluated) graph whose root playable is the director's time; each frame the time
// advances by Time.deltaTime times the root's speed, and at the asset's duration the director stops
// (time back to 0, state Paused, graph gone, `stopped` raised), as a director whose wrap mode is None
// does. Disabled or inactive directors do not advance. Bindings are stored per track.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.Playables
{
    public partial class PlayableDirector : Behaviour
    {
        [SerializeField] PlayableAsset m_PlayableAsset;
        [NonSerialized] PlayableGraphData graph;
        [NonSerialized] double timeValue;
        [NonSerialized] double speed = 1;
        [NonSerialized] PlayState stateValue = PlayState.Paused;
        [SerializeField] Dictionary<Object, Object> m_SceneBindings = new Dictionary<Object, Object>();

        static readonly List<PlayableDirector> playing = new List<PlayableDirector>();
        static bool hooked;

        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset
        {
            get => m_PlayableAsset;
            set => m_PlayableAsset = value;
        }

        public PlayState state => stateValue;

        public double time
        {
            get => timeValue;
            set => timeValue = value;
        }

        public double duration => m_PlayableAsset != null ? m_PlayableAsset.duration : 0;

        public PlayableGraph playableGraph => new PlayableGraph(graph);

        public void Play(PlayableAsset asset)
        {
            m_PlayableAsset = asset;
            Play();
        }

        public void Play()
        {
            if (m_PlayableAsset == null) return;
            if (graph == null || !graph.valid)
            {
                graph = new PlayableGraphData { resolver = this };
                graph.roots.Add(new DirectorRoot(this) { graph = graph });
                speed = 1;
            }
            stateValue = PlayState.Playing;
            if (!hooked)
            {
                hooked = true;
                Engine.Register(LoopStage.PreLateUpdate, Advance);
                Engine.OnReset += playing.Clear;
            }
            if (!playing.Contains(this)) playing.Add(this);
        }

        public void Stop()
        {
            bool wasPlaying = graph != null;
            playing.Remove(this);
            stateValue = PlayState.Paused;
            timeValue = 0;
            if (graph != null) graph.valid = false;
            graph = null;
            if (wasPlaying) stopped?.Invoke(this);
        }

        public Object GetGenericBinding(Object key) => key != null && m_SceneBindings.TryGetValue(key, out var value) ? value : null;

        public void SetGenericBinding(Object key, Object value)
        {
            if (key != null) m_SceneBindings[key] = value;
        }

        static void Advance()
        {
            foreach (var director in playing.ToArray())
            {
                if (director == null)
                {
                    playing.Remove(director);
                    continue;
                }
                if (director.stateValue != PlayState.Playing || !director.isActiveAndEnabled) continue;
                director.timeValue += Time.deltaTime * director.speed;
                if (director.timeValue >= director.duration) director.Stop();
            }
        }

        /// <summary>The graph's root: the director's own clock.</summary>
        sealed partial class DirectorRoot : PlayableNode
        {
            readonly PlayableDirector director;

            internal DirectorRoot(PlayableDirector director) => this.director = director;

            internal override double Time { get => director.timeValue; set => director.timeValue = value; }
            internal override double Duration => director.duration;
            internal override double Speed { get => director.speed; set => director.speed = value; }
            internal override bool IsDone => director.timeValue >= director.duration;
        }
    }
}
