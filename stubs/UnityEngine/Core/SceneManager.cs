// Stand-in for UnityEngine.SceneManagement: scenes are empty (there are no scene files). Loading a
// scene in Single mode destroys the objects of the loaded scenes except those kept by
// DontDestroyOnLoad, makes the new scene active and raises sceneLoaded / activeSceneChanged; it
// happens at the start of the next frame, as Unity's LoadScene does. Async loads finish a frame later
// (or when allowSceneActivation is set).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progressValue;
        Action<AsyncOperation> completedHandlers;

        public bool isDone => done;

        public float progress => done ? 1f : progressValue;

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (done) value?.Invoke(this);
                else completedHandlers += value;
            }
            remove => completedHandlers -= value;
        }

        internal void Complete()
        {
            if (done) return;
            done = true;
            progressValue = 1f;
            var handlers = completedHandlers;
            completedHandlers = null;
            handlers?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public enum UnloadSceneOptions { None, UnloadAllEmbeddedSceneObjects }

    public partial struct Scene : IEquatable<Scene>
    {
        internal readonly int handleValue;

        internal Scene(int handle) { handleValue = handle; }

        internal SceneManager.SceneData Data => SceneManager.GetData(handleValue);

        public int handle => handleValue;

        public string name => Data?.name;

        /// <summary>
        /// The path is built from the name under Assets/Scenes, unlike Unity, which gives the
        /// scene's real asset path.
        /// </summary>
        public string path => Data == null ? null : "Assets/Scenes/" + Data.name + ".unity";

        public int buildIndex => Data?.buildIndex ?? -1;

        public bool isLoaded => Data != null && Data.loaded;

        /// <summary>
        /// Always false here, whereas Unity reports unsaved changes to the scene in the editor.
        /// </summary>
        public bool isDirty => false;

        public int rootCount => GetRootGameObjects().Length;

        public bool IsValid() => Data != null;

        internal bool IsAssetScene => handleValue == SceneManager.AssetSceneHandle;

        public GameObject[] GetRootGameObjects()
        {
            int h = handleValue;
            return ObjectRegistry.GameObjects.Where(go => Object.IsAlive(go) && go.transform.parent == null && go.sceneValue.handleValue == h).ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
        }

        public bool Equals(Scene other) => handleValue == other.handleValue;

        public override bool Equals(object obj) => obj is Scene s && Equals(s);

        public override int GetHashCode() => handleValue;

        public static bool operator ==(Scene a, Scene b) => a.handleValue == b.handleValue;

        public static bool operator !=(Scene a, Scene b) => a.handleValue != b.handleValue;
    }

    public static partial class SceneManager
    {
        internal sealed class SceneData
        {
            public string name;
            public int buildIndex;
            public bool loaded;
        }

        internal const int AssetSceneHandle = -1;
        const int DontDestroyHandle = -2;

        static readonly Dictionary<int, SceneData> scenes = new Dictionary<int, SceneData>();
        static readonly List<string> buildScenes = new List<string>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static int nextHandle = 1;
        static int activeHandle;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        static SceneManager() => ResetScenes();

        internal static SceneData GetData(int handle) => scenes.TryGetValue(handle, out var d) ? d : null;

        internal static Scene DontDestroyOnLoadScene => new Scene(DontDestroyHandle);

        internal static Scene AssetScene => new Scene(AssetSceneHandle);

        internal static bool creatingAssets;

        internal static Scene SceneForNewObjects => creatingAssets ? AssetScene : new Scene(activeHandle);

        internal static void ResetScenes()
        {
            scenes.Clear();
            pending.Clear();
            buildScenes.Clear();
            scenes[AssetSceneHandle] = new SceneData { name = "(assets)", buildIndex = -1, loaded = false };
            scenes[DontDestroyHandle] = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
            activeHandle = nextHandle++;
            scenes[activeHandle] = new SceneData { name = "", buildIndex = 0, loaded = true };
            buildScenes.Add("");
        }

        /// <summary>The order of scenes as build settings would list them (stand-in only; the host or a test sets it).</summary>
        public static void SetBuildScenes(params string[] names)
        {
            buildScenes.Clear();
            buildScenes.AddRange(names);
        }

        public static Scene GetActiveScene() => new Scene(activeHandle);

        public static Scene GetSceneByName(string name)
        {
            foreach (var kv in scenes)
                if (kv.Value.loaded && kv.Value.name == name) return new Scene(kv.Key);
            return default;
        }

        static string NameOf(int buildIndex) => buildIndex >= 0 && buildIndex < buildScenes.Count ? buildScenes[buildIndex] : buildIndex.ToString();

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode, null));

        /// <summary>
        /// An index outside the build list gives the number as text (index 7 loads a scene named
        /// "7"), whereas Unity logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(NameOf(sceneBuildIndex), mode);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // Progress reads 0.9 from the start, whereas Unity's climbs from 0 and holds at 0.9
            // only while allowSceneActivation is false.
            var op = new AsyncOperation { progressValue = 0.9f };
            pending.Add((sceneName, mode, op));
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            // The scene is unloaded and the operation completed within this call, unlike Unity,
            // which finishes the unload over later frames.
            if (scene.IsValid()) Unload(scene);
            op.Complete();
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(NameOf(sceneBuildIndex));

        /// <summary>
        /// Any object moves its whole root here, whereas Unity accepts only a root GameObject.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.transform.root.gameObject.MoveToScene(scene);

        static void Unload(Scene scene)
        {
            foreach (var go in scene.GetRootGameObjects()) Object.DestroyImmediate(go);
            scenes[scene.handle].loaded = false;
            sceneUnloaded?.Invoke(scene);
        }

        /// <summary>Runs the loads asked for before this frame (the player loop calls it).</summary>
        internal static void ProcessPendingLoads()
        {
            if (pending.Count == 0) return;
            var batch = pending.ToArray();
            pending.Clear();
            foreach (var (name, mode, op) in batch)
            {
                if (op != null && !op.allowSceneActivation)
                {
                    pending.Add((name, mode, op));
                    continue;
                }
                Load(name, mode);
                op?.Complete();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            var old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                foreach (var kv in scenes.ToArray())
                    if (kv.Key > 0 && kv.Value.loaded) Unload(new Scene(kv.Key));
            }
            int handle = nextHandle++;
            // An unknown name is added to the end of the build list and loads as an empty scene,
            // unlike Unity, which logs an error for a scene not in build settings.
            int index = buildScenes.IndexOf(name);
            if (index < 0)
            {
                buildScenes.Add(name);
                index = buildScenes.Count - 1;
            }
            scenes[handle] = new SceneData { name = name, buildIndex = index, loaded = true };
            var scene = new Scene(handle);
            if (mode == LoadSceneMode.Single)
            {
                activeHandle = handle;
                Time.timeSinceLevelLoadStart = Time.time;
            }
            sceneLoaded?.Invoke(scene, mode);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
        }
    }
}
