// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the owner GameObject, GetComponent
// forwarding, enabled with OnEnable/OnDisable, coroutines, Invoke/InvokeRepeating and
// destroyCancellationToken. The player loop in Lifecycle calls the messages (Awake, Start, Update, ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public partial class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go) => owner = go;

        public GameObject gameObject => owner;

        public Transform transform => owner != null ? owner.transform : null;

        public override string name
        {
            get => owner != null ? owner.name : base.name;
            set
            {
                if (owner != null) owner.name = value;
                else base.name = value;
            }
        }

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        public bool CompareTag(string tag) => owner.CompareTag(tag);

        public T GetComponent<T>() => owner.GetComponent<T>();

        public Component GetComponent(Type type) => owner.GetComponent(type);

        public Component GetComponent(string type) => owner.GetComponent(type);

        public bool TryGetComponent<T>(out T component) => owner.TryGetComponent(out component);

        public bool TryGetComponent(Type type, out Component component) => owner.TryGetComponent(type, out component);

        public T[] GetComponents<T>() => owner.GetComponents<T>();

        public void GetComponents<T>(List<T> results) => owner.GetComponents(results);

        public Component[] GetComponents(Type type) => owner.GetComponents(type);

        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);

        public Component GetComponentInChildren(Type type) => owner.GetComponentInChildren(type);

        public Component GetComponentInChildren(Type type, bool includeInactive) => owner.GetComponentInChildren(type, includeInactive);

        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);

        public void GetComponentsInChildren<T>(List<T> results) => owner.GetComponentsInChildren(results);

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => owner.GetComponentsInChildren(includeInactive, results);

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => owner.GetComponentsInChildren(type, includeInactive);

        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

        public T GetComponentInParent<T>(bool includeInactive) => owner.GetComponentInParent<T>(includeInactive);

        public Component GetComponentInParent(Type type) => owner.GetComponentInParent(type);

        public T[] GetComponentsInParent<T>() => owner.GetComponentsInParent<T>();

        public T[] GetComponentsInParent<T>(bool includeInactive) => owner.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => owner.SendMessage(methodName);

        public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);

        public void SendMessage(string methodName, object value, SendMessageOptions options) => owner.SendMessage(methodName, value, options);

        public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, options);

        internal override void DestroyNow()
        {
            // Destroying a Transform here destroys its whole GameObject. Unity instead refuses to
            // destroy a Transform component, logs an error and leaves the object in place.
            if (this is Transform && owner != null)
            {
                owner.DestroyNow();
                return;
            }
            if (owner != null && owner.activeInHierarchy && this is Behaviour b) Lifecycle.Disable(b);
            DestroyComponent(true);
        }

        /// <summary>OnDestroy, then the component leaves its GameObject.</summary>
        internal void DestroyComponent(bool removeFromOwner)
        {
            if (isDestroyed) return;
            if (this is MonoBehaviour mb) Lifecycle.Destroyed(mb);
            isDestroyed = true;
            if (removeFromOwner) owner?.RemoveComponent(this);
            ObjectRegistry.Forget(this);
        }
    }

    public partial class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value) Lifecycle.Enable(this);
                    else Lifecycle.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled => enabledValue && gameObject != null && gameObject.activeInHierarchy && !isDestroyed;

        internal void SetEnabledSilently(bool value) => enabledValue = value;
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;
        internal CancellationTokenSource destroyCts;

        public bool useGUILayout { get; set; } = true;

        public bool runInEditMode { get; set; }

        public CancellationToken destroyCancellationToken
        {
            get
            {
                if (destroyCts == null)
                {
                    destroyCts = new CancellationTokenSource();
                    if (isDestroyed) destroyCts.Cancel();
                }
                return destroyCts.Token;
            }
        }

        public static void print(object message) => Debug.Log(message);

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Lifecycle.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (method == null) return null;
            var routine = (IEnumerator)method.Invoke(this, value == null ? null : new[] { value });
            if (!gameObject.activeInHierarchy) return null;
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine);

        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);

        public void StopCoroutine(string methodName) => Coroutines.Stop(this, methodName);

        public void StopAllCoroutines() => Coroutines.StopAll(this);

        // ---- invokes ----

        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1f);

        /// <summary>
        /// In this stub a repeat rate of zero or less gives a single delayed call, because
        /// Invokes.Run removes such an entry after calling it once. Unity instead throws when the
        /// repeat rate is that small.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invokes.Add(this, methodName, time, repeatRate);

        public void CancelInvoke() => Invokes.Cancel(this, null);

        public void CancelInvoke(string methodName) => Invokes.Cancel(this, methodName);

        public bool IsInvoking() => Invokes.IsInvoking(this, null);

        public bool IsInvoking(string methodName) => Invokes.IsInvoking(this, methodName);
    }
}
