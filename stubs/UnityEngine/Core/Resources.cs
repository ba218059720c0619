// Stand-in for UnityEngine.Resources: there are no Resources folders, so Load gives null unless the
// host or a test has registered an object under that path (Resources.Register, stand-in only).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public partial class ResourceRequest : AsyncOperation
    {
        /// <summary>
        /// A request here is already complete when LoadAsync returns it, whereas Unity's
        /// ResourceRequest reports isDone false until the load finishes on a later frame.
        /// </summary>
        public Object asset { get; internal set; }
    }

    public static partial class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Stand-in only: makes <paramref name="asset"/> loadable under <paramref name="path"/>.</summary>
        public static void Register(string path, Object asset) => registered[path] = asset;

        internal static void ClearRegistered() => registered.Clear();

        public static Object Load(string path) => registered.TryGetValue(path, out var o) && o ? o : null;

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            var o = Load(path);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest { asset = Load(path, type) };
            request.Complete();
            return request;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = new List<Object>(ObjectRegistry.FindAll(type, true));
            if (!typeof(ScriptableObject).IsAssignableFrom(type))
                foreach (var go in ObjectRegistry.GameObjects.Where(g => g.scene.IsAssetScene))
                    found.AddRange(go.GetComponents(type));
            return found.ToArray();
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which frees the given asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>
        /// Unloads nothing and hands back an operation that is already done, whereas Unity frees
        /// unreferenced assets and completes the operation later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
