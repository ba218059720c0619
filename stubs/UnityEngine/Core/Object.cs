// Stand-in for UnityEngine.Object: instance ids, Unity's null semantics (a destroyed object equals
// null), Destroy at the end of the frame, DestroyImmediate, DontDestroyOnLoad, Find*, and Instantiate
// cloning a hierarchy (serialized fields copied, references inside the clone remapped).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public enum FindObjectsInactive { Exclude, Include }

    public enum FindObjectsSortMode { None, InstanceID }

    public partial class Object
    {
        static int nextInstanceId = 1;
        readonly int instanceId;
        string objectName = string.Empty;
        internal bool isDestroyed;
        internal bool destroyPending;

        /// <summary>
        /// Ids here count up from 1 for every object; in Unity, objects created at runtime get
        /// negative instance ids.
        /// </summary>
        public Object()
        {
            instanceId = nextInstanceId++;
        }

        public virtual string name
        {
            get => objectName;
            set => objectName = value ?? string.Empty;
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => instanceId;

        public override int GetHashCode() => instanceId;

        public override bool Equals(object other) => other is Object o ? this == o : (other == null && !IsAlive(this));

        public override string ToString() => IsAlive(this) ? $"{name} ({GetType().FullName})" : "null";

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.isDestroyed;

        public static implicit operator bool(Object exists) => IsAlive(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x), yAlive = IsAlive(y);
            if (!xAlive && !yAlive) return true;
            if (!xAlive || !yAlive) return false;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        // ---- destruction ----

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            if (t > 0f)
            {
                ObjectRegistry.DestroyLater(obj, t);
                return;
            }
            if (obj.destroyPending) return;
            obj.destroyPending = true;
            ObjectRegistry.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        /// <summary>
        /// allowDestroyingAssets is ignored and nothing is checked; Unity refuses to destroy an
        /// asset unless that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj)) return;
            obj.DestroyNow();
        }

        /// <summary>Tears the object down now: callbacks, then detaching and the destroyed flag.</summary>
        internal virtual void DestroyNow()
        {
            isDestroyed = true;
            ObjectRegistry.Forget(this);
        }

        /// <summary>
        /// A child object moves its whole root hierarchy here; Unity's DontDestroyOnLoad works only
        /// on root objects and logs a warning for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.MoveToScene(SceneManager.DontDestroyOnLoadScene);
        }

        // ---- finding ----

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);

        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);

        public static Object FindObjectOfType(Type type, bool includeInactive) => ObjectRegistry.FindAll(type, includeInactive).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => ObjectRegistry.FindAll(typeof(T), false).Cast<T>().ToArray();

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => ObjectRegistry.FindAll(typeof(T), includeInactive).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type) => ObjectRegistry.FindAll(type, false).ToArray();

        public static Object[] FindObjectsOfType(Type type, bool includeInactive) => ObjectRegistry.FindAll(type, includeInactive).ToArray();

        public static T FindFirstObjectByType<T>() where T : Object => FindObjectOfType<T>();

        public static T FindFirstObjectByType<T>(FindObjectsInactive findObjectsInactive) where T : Object => FindObjectOfType<T>(findObjectsInactive == FindObjectsInactive.Include);

        public static T FindAnyObjectByType<T>() where T : Object => FindObjectOfType<T>();

        public static T FindAnyObjectByType<T>(FindObjectsInactive findObjectsInactive) where T : Object => FindObjectOfType<T>(findObjectsInactive == FindObjectsInactive.Include);

        public static Object FindFirstObjectByType(Type type) => FindObjectOfType(type);

        public static Object FindAnyObjectByType(Type type) => FindObjectOfType(type);

        /// <summary>
        /// The sort mode is ignored and objects come back in registry order; Unity sorts by
        /// instance id when FindObjectsSortMode.InstanceID is given.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => FindObjectsOfType<T>();

        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object => FindObjectsOfType<T>(findObjectsInactive == FindObjectsInactive.Include);

        public static Object[] FindObjectsByType(Type type, FindObjectsSortMode sortMode) => FindObjectsOfType(type);

        public static Object[] FindObjectsByType(Type type, FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) => FindObjectsOfType(type, findObjectsInactive == FindObjectsInactive.Include);

        // ---- instantiation ----

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiation.Clone(original, null, false, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiation.Clone(original, parent, false, null, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiation.Clone(original, parent, worldPositionStays, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiation.Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiation.Clone(original, parent, true, position, rotation);

        public static Object Instantiate(Object original) => Instantiation.Clone(original, null, false, null, null);

        public static Object Instantiate(Object original, Transform parent) => Instantiation.Clone(original, parent, false, null, null);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Instantiation.Clone(original, parent, instantiateInWorldSpace, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiation.Clone(original, null, true, position, rotation);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Instantiation.Clone(original, parent, true, position, rotation);
    }

    /// <summary>Every live object the stand-in knows of, and the objects waiting to be destroyed.</summary>
    internal static class ObjectRegistry
    {
        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        internal static readonly List<ScriptableObject> ScriptableObjects = new List<ScriptableObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(Object obj, float time)> delayed = new List<(Object, float)>();

        internal static void Add(GameObject go) => GameObjects.Add(go);

        internal static void Add(ScriptableObject so) => ScriptableObjects.Add(so);

        internal static void Forget(Object o)
        {
            if (o is GameObject go) GameObjects.Remove(go);
            else if (o is ScriptableObject so) ScriptableObjects.Remove(so);
        }

        internal static void QueueDestroy(Object o) => pendingDestroy.Add(o);

        internal static void DestroyLater(Object o, float delay) => delayed.Add((o, Time.time + delay));

        internal static void Clear()
        {
            foreach (var so in ScriptableObjects.ToArray()) so.isDestroyed = true;
            foreach (var go in GameObjects.ToArray())
            {
                go.isDestroyed = true;
                foreach (var c in go.ComponentList) c.isDestroyed = true;
            }
            GameObjects.Clear();
            ScriptableObjects.Clear();
            pendingDestroy.Clear();
            delayed.Clear();
            Lifecycle.Clear();
        }

        internal static void FlushDestroyed()
        {
            for (int i = delayed.Count - 1; i >= 0; i--)
            {
                if (delayed[i].time <= Time.time)
                {
                    var o = delayed[i].obj;
                    delayed.RemoveAt(i);
                    Object.Destroy(o);
                }
            }
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch)
                {
                    if (Object.IsAlive(o)) o.DestroyNow();
                }
            }
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                foreach (var so in ScriptableObjects)
                    if (Object.IsAlive(so) && type.IsInstanceOfType(so)) yield return so;
                yield break;
            }
            // Read without copies: every caller takes what it needs before any script runs.
            foreach (var go in GameObjects)
            {
                if (!Object.IsAlive(go) || go.scene.IsAssetScene) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                // Asking for Object yields only game objects and their components here; Unity's
                // find also returns other loaded objects such as ScriptableObjects.
                if (type == typeof(GameObject) || type == typeof(Object))
                {
                    yield return go;
                    if (type == typeof(GameObject)) continue;
                }
                foreach (var c in go.ComponentList)
                {
                    if (!Object.IsAlive(c) || !type.IsInstanceOfType(c)) continue;
                    yield return c;
                }
            }
        }
    }
}
