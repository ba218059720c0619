/*
 * Drives game scripts through the engine's frame loop for the tests built on it. The constructor
 * hooks Unity's log so every message lands in Logs, and Dispose unhooks it. Static helpers build
 * components, set-up ScriptableObject assets, an initialized save manager and the dungeon's enemy
 * manager. The nested Timeline builds one track's mixer and clip playables on a playing director.
 * Each At call then replays the per-frame calls a timeline makes on them, so a test walks a track
 * forward by calling At with rising times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TALNENIX.Common;
using TALNENIX.Manager;
using Welnoria;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.Scripts
{
    /// <summary>Scripts a scene, a Timeline or a feedback player drives: the log is kept, and an exception the loop caught fails the test.</summary>
    public abstract class ScriptsTest : EngineTest
    {
        /// <summary>
        /// Every message Unity logs while the test object lives, in arrival order; tests search it
        /// for expected text.
        /// </summary>
        protected readonly List<string> Logs = new List<string>();

        protected ScriptsTest()
        {
            FailOnLoggedExceptions();
            // logMessageReceived is a static event, so the handler keeps this instance reachable
            // until Dispose removes it.
            Application.logMessageReceived += OnLog;
        }

        void OnLog(string message, string stackTrace, LogType type) => Logs.Add(message);

        public override void Dispose()
        {
            base.Dispose();
            // Without unhooking, messages from later tests would still be added to this instance's
            // list.
            Application.logMessageReceived -= OnLog;
        }

        /// <summary>
        /// The GameObject takes the type's name unless one is given, e.g. Make&lt;Animator&gt;()
        /// gives an object named Animator.
        /// </summary>
        protected static T Make<T>(string name = null) where T : Component => new GameObject(name ?? typeof(T).Name).AddComponent<T>();

        protected static T Asset<T>(Action<T> setup = null) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            // setup runs before the asset is returned, so its fields are set before any other code
            // sees it.
            setup?.Invoke(asset);
            return asset;
        }

        /// <summary>The save manager as the boot scene initializes it, holding the given data libraries.</summary>
        protected static TALNENIXSaveLoadManager SaveLoad(params (TALNENIXDataType type, DataLibrary library)[] libraries)
        {
            var manager = Make<TALNENIXSaveLoadManager>();
            // Each (type, library) pair becomes one wrapper in the manager's dataLibraries list;
            // this must come before Init, which reads them.
            Set(manager, "dataLibraries", libraries.Select(l => new TALNENIXDataLibraryWrapper { Type = l.type, DataLibrary = l.library }).ToList());
            manager.Init();
            return manager;
        }

        /// <summary>The dungeon's enemy manager, its enemy data library empty (initialized on the first frame).</summary>
        protected static EnemyManager Enemies()
        {
            SaveLoad((TALNENIXDataType.Dungeon, Asset<DataLibrary>()));
            // One frame passes so the enemy manager has initialized before its Instance is read.
            UnityEngine.StandIn.Engine.Step();
            return EnemyManager.Instance;
        }

        /// <summary>
        /// The clip's end is start plus duration, e.g. Clip(a, 1, 1) covers times from 1 up to, but
        /// not including, 2 in At.
        /// </summary>
        protected static TimelineClip Clip(PlayableAsset asset, double start, double duration) =>
            new TimelineClip { asset = asset, start = start, duration = duration };

        /// <summary>
        /// One track of a playing director, evaluated as Unity's timeline does: the mixer the track builds,
        /// each clip's playable on its input, and each frame the clips' weights, local times, play/pause
        /// callbacks and ProcessFrame with the track's binding.
        /// </summary>
        protected sealed class Timeline
        {
            public readonly PlayableDirector Director;
            public readonly Playable Mixer;
            readonly object binding;
            readonly TimelineClip[] clips;
            readonly Playable[] inputs;
            /// <summary>
            /// active[i] records whether clip i was on in the previous At, which decides when the
            /// play and pause callbacks fire.
            /// </summary>
            readonly bool[] active;
            /// <summary>
            /// Handed out as frameId, starting at 0 and rising by one per At.
            /// </summary>
            ulong frame;

            public Timeline(TrackAsset track, Object binding, params TimelineClip[] clips)
            {
                this.binding = binding;
                this.clips = clips;
                Director = Make<PlayableDirector>("Director");
                // The clips go into the track before CreatePlayable, so the mixer the track builds
                // sees them.
                Set(track, "m_Clips", clips.ToList());
                // A null binding leaves the track unbound, and ProcessFrame then receives null as
                // its player data.
                if (binding != null) Director.SetGenericBinding(track, binding);
                // The director's timeline lasts one second past the latest clip end; e.g. clips
                // ending at 2 and 3 give a duration of 4, so a test can step past every clip.
                Director.Play(Asset<TimelineAsset>(a => Set(a, "m_FixedDuration", clips.Max(c => c.end) + 1)));
                var graph = Director.playableGraph;
                Mixer = track.CreatePlayable(graph, Director.gameObject);
                inputs = new Playable[clips.Length];
                active = new bool[clips.Length];
                for (int i = 0; i < clips.Length; i++)
                {
                    inputs[i] = ((PlayableAsset)clips[i].asset).CreatePlayable(graph, Director.gameObject);
                    // Each input lasts as long as its clip; At parks the local time at this
                    // duration when the clip is left.
                    inputs[i].SetDuration(clips[i].duration);
                    // Clip i feeds mixer input i, the same index At uses for its weight.
                    graph.Connect(inputs[i], 0, Mixer, i);
                }
                // OnGraphStart is called here by hand, mixer first, before any At.
                Behaviour(Mixer).OnGraphStart(Mixer);
                foreach (var input in inputs) Behaviour(input).OnGraphStart(input);
            }

            public static PlayableBehaviour Behaviour(Playable playable)
            {
                // The behaviour is reached by reflection through Playable's non-public node field
                // and that node's behaviour field; if either field is absent, GetField returns
                // null and the next call throws.
                var node = typeof(Playable).GetField("node", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(playable);
                return (PlayableBehaviour)node.GetType().GetField("behaviour", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(node);
            }

            /// <summary>
            /// A T that doesn't match the clip's behaviour throws InvalidCastException.
            /// </summary>
            public T Clip<T>(int index) where T : PlayableBehaviour => (T)Behaviour(inputs[index]);

            public Playable Input(int index) => inputs[index];

            /// <summary>Evaluates the frame at timeline time <paramref name="time"/>.</summary>
            public void At(double time, float deltaTime = 1f / 60f)
            {
                // Setting Director.time first lets behaviours that read or change the director's
                // time see the time being evaluated.
                Director.time = time;
                var info = new FrameData { frameId = frame++, deltaTime = deltaTime, effectivePlayState = PlayState.Playing };
                Behaviour(Mixer).PrepareFrame(Mixer, info);
                for (int i = 0; i < clips.Length; i++)
                {
                    // On from start up to but not including end: for a clip at 1 lasting 1, time
                    // 1.0 is on and 2.0 is off.
                    bool on = time >= clips[i].start && time < clips[i].end;
                    Mixer.SetInputWeight(i, on ? 1f : 0f);
                    var behaviour = Behaviour(inputs[i]);
                    if (on)
                    {
                        // Local time is relative to the clip, e.g. time 1.5 in a clip starting at
                        // 1 gives 0.5.
                        inputs[i].SetTime(time - clips[i].start);
                        // OnBehaviourPlay fires only on the first frame of each run of on frames.
                        if (!active[i]) behaviour.OnBehaviourPlay(inputs[i], info);
                        behaviour.PrepareFrame(inputs[i], info);
                        behaviour.ProcessFrame(inputs[i], info, binding);
                    }
                    else if (active[i])
                    {
                        // Leaving a clip parks its local time at the clip's duration, and the
                        // pause callback gets a frame marked PlayState.Paused.
                        inputs[i].SetTime(clips[i].duration);
                        behaviour.OnBehaviourPause(inputs[i], new FrameData { frameId = info.frameId, deltaTime = deltaTime, effectivePlayState = PlayState.Paused });
                    }
                    active[i] = on;
                }
                // The mixer processes last, after every input has this frame's weight and local
                // time.
                Behaviour(Mixer).ProcessFrame(Mixer, info, binding);
            }
        }
    }
}
