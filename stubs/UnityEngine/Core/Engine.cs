// Stand-in for the Unity engine's player loop (not a Unity API): it drives frames for the other
// stand-ins, the host and the tests. One frame: time advances, Initialization hooks, fixed steps
// (FixedUpdate), pending scene loads, Start, Update, coroutines and invokes, the main-thread
// SynchronizationContext, LateUpdate, end of frame, then the objects destroyed during the frame go.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    /// <summary>The points of a frame at which other stand-ins hook in (UniTask timings, the ECS world, tweens, R3).</summary>
    public enum LoopStage
    {
        Initialization,
        EarlyUpdate,
        FixedUpdate,
        PreUpdate,
        Update,
        PreLateUpdate,
        LateUpdate,
        PostLateUpdate,
        EndOfFrame,
    }

    public static class Engine
    {
        public const float DefaultDeltaTime = 1f / 60f;

        // Copied on change, so a frame runs the hooks it started with without copying them itself.
        static readonly Dictionary<LoopStage, Action[]> hooks = new Dictionary<LoopStage, Action[]>();
        static MainThreadContext context = new MainThreadContext();
        static float fixedAccumulator;

        /// <summary>Raised by <see cref="Reset"/> so that stand-ins drop what they hold for the last run.</summary>
        public static event Action OnReset;

        /// <summary>The main thread's context: awaits resume here, pumped once a frame.</summary>
        public static SynchronizationContext MainContext => context;

        public static Thread MainThread { get; private set; } = Thread.CurrentThread;

        public static bool IsMainThread => Thread.CurrentThread == MainThread;

        public static void Register(LoopStage stage, Action action)
        {
            var list = hooks.TryGetValue(stage, out var current) ? new List<Action>(current) : new List<Action>();
            list.Add(action);
            hooks[stage] = list.ToArray();
        }

        public static void Unregister(LoopStage stage, Action action)
        {
            if (!hooks.TryGetValue(stage, out var current)) return;
            var list = new List<Action>(current);
            if (list.Remove(action)) hooks[stage] = list.ToArray();
        }

        /// <summary>A GameObject standing for a prefab asset: in no scene, never awoken or updated; Instantiate makes live copies of it.</summary>
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            SceneManager.creatingAssets = true;
            try { return new GameObject(name, components); }
            finally { SceneManager.creatingAssets = false; }
        }

        public static void SetPersistentDataPath(string path)
        {
            Application.persistentDataPathValue = path;
        }

        /// <summary>Makes the calling thread the main thread and installs the main context on it.</summary>
        public static void BindToCurrentThread()
        {
            MainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>Destroys every object, clears time, prefs, resources and scenes: a fresh engine.</summary>
        public static void Reset()
        {
            BindToCurrentThread();
            // Objects that destruction callbacks create (a singleton looked up in OnDestroy) go in a later pass.
            for (int pass = 0; pass < 4 && ObjectRegistry.GameObjects.Count > 0; pass++)
                foreach (var go in new List<GameObject>(ObjectRegistry.GameObjects))
                    if (go != null && go.transform.parent == null) Object.DestroyImmediate(go);
            ObjectRegistry.Clear();
            Time.ResetClock();
            fixedAccumulator = 0f;
            PlayerPrefs.DeleteAll();
            Resources.ClearRegistered();
            SceneManager.ResetScenes();
            Random.InitState(Environment.TickCount);
            Input.ResetState();
            Application.ResetQuit();
            OnReset?.Invoke();
            context = new MainThreadContext();
            BindToCurrentThread();
        }

        /// <summary>Runs one frame of <paramref name="deltaTime"/> scaled by Time.timeScale.</summary>
        public static void Step(float deltaTime = DefaultDeltaTime)
        {
            BindToCurrentThread();
            Time.BeginFrame(deltaTime);
            RunHooks(LoopStage.Initialization);
            SceneManager.ProcessPendingLoads();
            RunHooks(LoopStage.EarlyUpdate);

            fixedAccumulator += Time.deltaTime;
            int steps = 0;
            while (fixedAccumulator >= Time.fixedDeltaTime && steps < 8)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                steps++;
                Time.inFixedTimeStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                Lifecycle.RunFixedUpdate();
                RunHooks(LoopStage.FixedUpdate);
                Lifecycle.RunCoroutines(CoroutinePhase.FixedUpdate);
                Time.inFixedTimeStep = false;
            }

            RunHooks(LoopStage.PreUpdate);
            Lifecycle.RunStarts();
            Lifecycle.RunUpdate();
            RunHooks(LoopStage.Update);
            Lifecycle.RunInvokes();
            Lifecycle.RunCoroutines(CoroutinePhase.Update);
            context.Pump();
            RunHooks(LoopStage.PreLateUpdate);
            Lifecycle.RunLateUpdate();
            RunHooks(LoopStage.LateUpdate);
            RunHooks(LoopStage.PostLateUpdate);
            Lifecycle.RunCoroutines(CoroutinePhase.EndOfFrame);
            RunHooks(LoopStage.EndOfFrame);
            ObjectRegistry.FlushDestroyed();
        }

        public static void Run(int frames, float deltaTime = DefaultDeltaTime)
        {
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        /// <summary>
        /// Runs frames until <paramref name="condition"/> holds; false if it did not within maxFrames. Work that
        /// finishes off the main thread (file reads) takes real time, so past maxFrames the frames go on, a
        /// millisecond apart, for up to two seconds of real time.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 1000, float deltaTime = DefaultDeltaTime)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Step(deltaTime);
            }
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.ElapsedMilliseconds > 2000) return false;
                Thread.Sleep(1);
                Step(deltaTime);
            }
            return true;
        }

        /// <summary>Runs frames of deltaTime until at least the given number of seconds of scaled time have passed.</summary>
        public static void RunSeconds(float seconds, float deltaTime = DefaultDeltaTime)
        {
            float end = Time.time + seconds;
            int guard = 0;
            while (Time.time < end - 1e-6f && guard++ < 1000000) Step(deltaTime);
        }

        static void RunHooks(LoopStage stage)
        {
            if (!hooks.TryGetValue(stage, out var list)) return;
            foreach (var action in list)
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();
            readonly object gate = new object();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (gate) queue.Enqueue((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) d(state);
                else Post(d, state);
            }

            public override SynchronizationContext CreateCopy() => this;

            /// <summary>Runs what was posted before this call; what those post in turn waits for the next frame.</summary>
            public void Pump()
            {
                int count;
                lock (gate) count = queue.Count;
                for (int i = 0; i < count; i++)
                {
                    (SendOrPostCallback d, object state) item;
                    lock (gate)
                    {
                        if (queue.Count == 0) return;
                        item = queue.Dequeue();
                    }
                    try { item.d(item.state); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }
}
