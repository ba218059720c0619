// Stand-in for MoreMountains.Feedbacks: MMFeedbacks and MMF_Player (PlayFeedbacks plays each active
// feedback in the list through its CustomPlayFeedback; IsPlaying while any feedback reports it is
// playing; TotalDuration is the longest feedback), MMF_Feedback, [FeedbackPath],
// MMF_InstantiateObject (instantiates, optionally from a mini object pool, and positions the
// object), the camera zoom event, and MMFGetComponentNoAlloc.
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    [AttributeUsage(AttributeTargets.Class)]
    public partial class FeedbackPathAttribute : Attribute
    {
        public string Path;
        public FeedbackPathAttribute(string path) { Path = path; }
    }

    public partial class MMFeedbacks : MonoBehaviour
    {
        public virtual bool IsPlaying { get; protected set; }

        public virtual void Initialization() { }
        public virtual void Initialization(GameObject owner) => Initialization();
        public virtual void PlayFeedbacks() => PlayFeedbacks(transform.position, 1f);
        /// <summary>
        /// This does nothing in this stub; the real MMFeedbacks plays the feedbacks in its list.
        /// </summary>
        public virtual void PlayFeedbacks(Vector3 position, float feedbacksIntensity = 1f) { }
        public virtual void StopFeedbacks() { }
    }

    public partial class MMF_Player : MMFeedbacks
    {
        [SerializeReference] public List<MMF_Feedback> FeedbacksList = new List<MMF_Feedback>();
        [NonSerialized] bool initialized;

        public override bool IsPlaying => FeedbacksList.Any(f => f != null && f.IsPlaying);

        public float TotalDuration => FeedbacksList.Where(f => f != null && f.Active).Select(f => f.FeedbackDuration).DefaultIfEmpty(0f).Max();

        public override void Initialization()
        {
            initialized = true;
            for (int i = 0; i < FeedbacksList.Count; i++) FeedbacksList[i]?.Initialization(this, i);
        }

        public override void PlayFeedbacks(Vector3 position, float feedbacksIntensity = 1f)
        {
            if (!initialized) Initialization();
            // Every active feedback plays at once, during this call; the real player also applies
            // initial delays, cooldowns, pauses and loops.
            foreach (var feedback in FeedbacksList.ToArray())
                if (feedback != null && feedback.Active) feedback.Play(position, feedbacksIntensity);
        }

        public override void StopFeedbacks()
        {
            foreach (var feedback in FeedbacksList.ToArray()) feedback?.Stop(transform.position);
        }

        public T GetFeedbackOfType<T>() where T : MMF_Feedback => FeedbacksList.OfType<T>().FirstOrDefault();
    }

    [Serializable]
    public partial class MMF_Feedback
    {
        public bool Active = true;

        public MMF_Player Owner { get; protected set; }
        public virtual bool IsPlaying { get; set; }
        public virtual float FeedbackDuration { get => 0f; set { } }

        public virtual void Initialization(MMF_Player owner, int index)
        {
            Owner = owner;
            CustomInitialization(owner);
        }

        protected virtual void CustomInitialization(MMF_Player owner) { }

        public virtual void Play(Vector3 position, float feedbacksIntensity = 1f)
        {
            if (!Active) return;
            // The feedback plays at once; the real Play first applies its timing settings, such as
            // initial delay, chance and repeats, before calling CustomPlayFeedback.
            CustomPlayFeedback(position, feedbacksIntensity);
        }

        protected virtual void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f) { }

        public virtual void Stop(Vector3 position, float feedbacksIntensity = 1f) => IsPlaying = false;

        protected virtual float ApplyTimeMultiplier(float duration) => duration;
    }

    public partial class MMF_InstantiateObject : MMF_Feedback
    {
        public enum PositionModes { At_Position, At_Transform_Position, Follow_Owner, At_Collider_Contact }

        public static bool FeedbackTypeAuthorized = true;

        public GameObject GameObjectToInstantiate;
        public PositionModes PositionMode = PositionModes.At_Position;
        public Transform TargetTransform;
        public bool CreateObjectPool;
        public int ObjectPoolSize = 5;
        public bool MutualizePools;
        public Transform PoolParentTransform;

        [NonSerialized] protected MMMiniObjectPooler _objectPooler;
        [NonSerialized] protected GameObject _newGameObject;

        protected override void CustomInitialization(MMF_Player owner)
        {
            if (!Active || !CreateObjectPool || GameObjectToInstantiate == null) return;
            var poolerObject = new GameObject("[MMF_InstantiateObject pool] " + GameObjectToInstantiate.name);
            if (PoolParentTransform != null) poolerObject.transform.SetParent(PoolParentTransform);
            _objectPooler = poolerObject.AddComponent<MMMiniObjectPooler>();
            _objectPooler.GameObjectToPool = GameObjectToInstantiate;
            _objectPooler.PoolSize = ObjectPoolSize;
            _objectPooler.MutualizeWaitingPools = MutualizePools;
            _objectPooler.FillObjectPool();
        }

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (!Active || !FeedbackTypeAuthorized || GameObjectToInstantiate == null) return;
            _newGameObject = _objectPooler != null ? _objectPooler.GetPooledGameObject() : UnityEngine.Object.Instantiate(GameObjectToInstantiate);
            if (_newGameObject == null) return;
            PositionObject(position);
            _newGameObject.SetActive(true);
        }

        protected virtual void PositionObject(Vector3 position)
        {
            switch (PositionMode)
            {
                case PositionModes.At_Transform_Position:
                    if (TargetTransform != null) position = TargetTransform.position;
                    break;
                case PositionModes.Follow_Owner:
                    if (Owner != null) position = Owner.transform.position;
                    break;
            }
            _newGameObject.transform.position = position;
            _newGameObject.transform.localScale = GetScale();
        }

        protected virtual Vector3 GetScale() => GameObjectToInstantiate.transform.localScale;
    }

    public enum MMCameraZoomModes { For, Set }

    public partial struct MMCameraZoomEvent
    {
        public delegate void Delegate(MMCameraZoomModes mode, float newFieldOfView, float transitionDuration, float duration,
            MMChannelData channelData, bool useUnscaledTime = false, bool stop = false, bool relative = false, bool restore = false,
            MMTweenType tweenType = null);

        static event Delegate OnEvent;

        static MMCameraZoomEvent() => UnityEngine.StandIn.Engine.OnReset += () => OnEvent = null;

        public static void Register(Delegate callback) => OnEvent += callback;
        public static void Unregister(Delegate callback) => OnEvent -= callback;

        public static void Trigger(MMCameraZoomModes mode, float newFieldOfView, float transitionDuration, float duration,
            MMChannelData channelData, bool useUnscaledTime = false, bool stop = false, bool relative = false, bool restore = false,
            MMTweenType tweenType = null) =>
            OnEvent?.Invoke(mode, newFieldOfView, transitionDuration, duration, channelData, useUnscaledTime, stop, relative, restore, tweenType);
    }

    public static partial class MMFeedbackStaticMethods
    {
        public static T MMFGetComponentNoAlloc<T>(this GameObject gameObject) where T : Component => gameObject.GetComponent<T>();
    }
}
