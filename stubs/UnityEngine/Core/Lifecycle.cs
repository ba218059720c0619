// Stand-in for the engine's script lifecycle (not a Unity API): Awake and OnEnable when a component
// becomes active, Start before its first Update, Update/FixedUpdate/LateUpdate each frame, OnDisable
// and OnDestroy, and SendMessage. Messages are found by name on the script's class, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Lifecycle
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();

        internal static void Clear()
        {
            behaviours.Clear();
            pendingStart.Clear();
            Coroutines.Clear();
            Invokes.Clear();
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount = 0)
        {
            var key = (type, parameterCount == 0 ? name : name + "/" + parameterCount);
            if (methods.TryGetValue(key, out var cached)) return cached;
            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
                found = t.GetMethods(Flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition);
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a parameterless message if the object's class has it; what it throws is logged. Gives its result.</summary>
        internal static object Call(Object target, string message)
        {
            var m = FindMethod(target.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return null;
            }
        }

        static void Call(MonoBehaviour mb, string message)
        {
            if (Call((Object)mb, message) is IEnumerator routine && message == "Start" && mb.gameObject.activeInHierarchy)
                Coroutines.Start(mb, routine, null);
        }

        internal static bool InvokeMessage(MonoBehaviour mb, string name, object value)
        {
            var m = value != null ? FindMethod(mb.GetType(), name, 1) ?? FindMethod(mb.GetType(), name) : FindMethod(mb.GetType(), name) ?? FindMethod(mb.GetType(), name, 1);
            if (m == null) return false;
            var args = m.GetParameters().Length == 1 ? new[] { value } : null;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            return true;
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Activate(mb);
        }

        /// <summary>Registers components that Instantiate made, then activates them if their object is active.</summary>
        internal static void ClonesAdded(IEnumerable<Component> components)
        {
            var list = components.ToList();
            foreach (var c in list)
                if (c is MonoBehaviour mb) behaviours.Add(mb);
            foreach (var c in list)
                if (c is MonoBehaviour mb && !mb.isDestroyed && mb.gameObject.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.isDestroyed || !mb.gameObject.activeInHierarchy) return;
            }
            if (mb.enabled && !mb.onEnableCalled) Enable(mb);
        }

        internal static void Enable(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.isDestroyed) return;
            if (!mb.awoken)
            {
                Activate(mb);
                return;
            }
            if (mb.onEnableCalled) return;
            mb.onEnableCalled = true;
            Call(mb, "OnEnable");
            if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
        }

        internal static void Disable(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void HierarchyActivationChanged(GameObject root, bool active)
        {
            var objects = new List<GameObject>();
            Collect(root, objects);
            if (active)
            {
                foreach (var go in objects)
                    foreach (var mb in go.ComponentList.OfType<MonoBehaviour>().ToArray())
                        if (go.activeInHierarchy && !mb.isDestroyed) Activate(mb);
            }
            else
            {
                foreach (var go in objects)
                    foreach (var mb in go.ComponentList.OfType<MonoBehaviour>().ToArray())
                    {
                        if (mb.enabled) Disable(mb);
                        Coroutines.StopAll(mb);
                    }
            }
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Collect(child.gameObject, list);
        }

        internal static void Destroyed(MonoBehaviour mb)
        {
            Coroutines.StopAll(mb);
            Invokes.Cancel(mb, null);
            if (mb.awoken) Call(mb, "OnDestroy");
            mb.destroyCts?.Cancel();
            int i = behaviours.IndexOf(mb);
            if (i >= 0) behaviours[i] = null;
            pendingStart.Remove(mb);
        }

        internal static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (var mb in batch)
                {
                    if (mb.started || mb.isDestroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        static void RunMessage(string message)
        {
            behaviours.RemoveAll(b => ReferenceEquals(b, null));
            // Behaviours added during the pass wait for the next one; destroyed ones become null in place.
            for (int i = 0, count = behaviours.Count; i < count && i < behaviours.Count; i++)
            {
                var mb = behaviours[i];
                if (ReferenceEquals(mb, null) || !mb.started || !mb.isActiveAndEnabled) continue;
                Call(mb, message);
            }
        }

        internal static void RunUpdate() => RunMessage("Update");

        internal static void RunFixedUpdate() => RunMessage("FixedUpdate");

        internal static void RunLateUpdate() => RunMessage("LateUpdate");

        internal static void RunInvokes() => Invokes.Run();

        internal static void RunCoroutines(CoroutinePhase phase) => Coroutines.Run(phase);

        internal static void ApplicationQuit()
        {
            foreach (var mb in behaviours.ToArray())
                if (!ReferenceEquals(mb, null) && !mb.isDestroyed) Call(mb, "OnApplicationQuit");
        }
    }
}
