// Stand-in for UnityEngine.GameObject: components, activation cascading OnEnable/OnDisable, tags,
// layers, Find, SendMessage, and the scene an object belongs to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        bool activeSelfValue = true;
        internal Scene sceneValue;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
            : this(name, components != null && components.Contains(typeof(RectTransform)), true)
        {
            if (components != null)
                foreach (var type in components)
                    if (type != typeof(Transform) && type != typeof(RectTransform)) AddComponent(type);
        }

        GameObject(string name, bool rect, bool bare)
        {
            this.name = name;
            sceneValue = SceneManager.SceneForNewObjects;
            ObjectRegistry.Add(this);
            var t = rect ? new RectTransform() : new Transform();
            t.Attach(this);
            ComponentList.Add(t);
        }

        /// <summary>A GameObject with only its transform and no lifecycle calls (Instantiate fills it).</summary>
        internal static GameObject CreateBare(string name, bool rect) => new GameObject(name, rect, true);

        internal void SetActiveSilently(bool value) => activeSelfValue = value;

        public Transform transform => ComponentList.Count > 0 ? (Transform)ComponentList[0] : null;

        public GameObject gameObject => this;

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || !activeSelfValue || sceneValue.IsAssetScene) return false;
                var p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool isStatic { get; set; }

        /// <summary>
        /// Any int is kept as the layer here, unlike Unity, which rejects a layer outside 0 to 31
        /// with an error.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get => tagValue;
            // Any string is stored as the tag in this stub, unlike Unity, which throws when the
            // tag is not one defined in the project's tag list.
            set => tagValue = value;
        }

        public Scene scene => sceneValue;

        public bool CompareTag(string tag) => tagValue == tag;

        internal void MoveToScene(Scene target)
        {
            sceneValue = target;
            foreach (Transform child in transform) child.gameObject.MoveToScene(target);
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            bool nowActive = activeInHierarchy;
            if (wasActive != nowActive) Lifecycle.HierarchyActivationChanged(this, nowActive);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) && !(transform is RectTransform))
            {
                ((Transform)ComponentList[0]).ReplaceWith(new RectTransform());
                return transform;
            }
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return null;
            var component = (Component)Activator.CreateInstance(componentType, true);
            Instantiation.FillSerializedDefaults(component);
            component.Attach(this);
            ComponentList.Add(component);
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            Lifecycle.ComponentAdded(component);
            return component;
        }

        internal void AddClonedComponent(Component component)
        {
            component.Attach(this);
            ComponentList.Add(component);
        }

        internal void RemoveComponent(Component component) => ComponentList.Remove(component);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in ComponentList)
                if (IsAlive(c) && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type) => ComponentList.FirstOrDefault(c => c.GetType().Name == type);

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null && !(component is Object o && !IsAlive(o));
        }

        public bool TryGetComponent(Type type, out Component component)
        {
            component = GetComponent(type);
            return component != null;
        }

        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component[] GetComponents(Type type) => ComponentList.Where(c => IsAlive(c) && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            var own = GetComponent(type);
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                var found = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (found != null) return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents(type));
            foreach (Transform child in transform) child.gameObject.CollectInChildren(type, includeInactive, list);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                list.AddRange(t.gameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        // ---- messages ----

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        /// <summary>As in Unity, an inactive object gets no message.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in ComponentList.OfType<MonoBehaviour>().ToArray())
                received |= Lifecycle.InvokeMessage(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains('/'))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (var go in ObjectRegistry.GameObjects.ToArray())
                {
                    if (!go.activeInHierarchy || go.transform.parent != null || go.name != rootName) continue;
                    if (slash < 0) return go;
                    var t = go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return ObjectRegistry.GameObjects.FirstOrDefault(go => IsAlive(go) && go.activeInHierarchy && go.name == name);
        }

        /// <summary>
        /// An undefined tag simply finds nothing and gives null in this stub, unlike Unity, which
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => ObjectRegistry.GameObjects.FirstOrDefault(go => IsAlive(go) && go.activeInHierarchy && go.tagValue == tag);

        internal override void DestroyNow()
        {
            if (isDestroyed) return;
            bool wasActive = activeInHierarchy;
            foreach (Transform child in transform.Cast<Transform>().ToArray()) child.gameObject.DestroyNow();
            if (wasActive)
                foreach (var b in ComponentList.OfType<Behaviour>().ToArray())
                    Lifecycle.Disable(b);
            foreach (var c in ComponentList.ToArray().Reverse())
                if (!c.isDestroyed) c.DestroyComponent(false);
            transform.SetParentRaw(null);
            base.DestroyNow();
        }
    }

}
