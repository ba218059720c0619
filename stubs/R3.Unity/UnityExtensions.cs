// Stand-in for R3's Unity glue (R3.Unity): AddTo(Component) disposes a subscription when the
// component's GameObject is destroyed, UnityEvent.AsObservable turns an event into an observable, and
// SerializableReactiveProperty<T> is a ReactiveProperty that can sit in a serialized field; the
// R3.Triggers extensions turn a GameObject's Update, FixedUpdate and OnDisable into observables
// through trigger components added to it.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace R3
{
    public static partial class UnityObservableExtensions
    {
        /// <summary>Disposes the subscription when the component is destroyed (at once if it already is).</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            var owner = component as MonoBehaviour;
            if (owner == null) owner = Triggers.ObservableTriggerExtensions.GetOrAdd<Triggers.ObservableDestroyTrigger>(component);
            owner.destroyCancellationToken.Register(d => ((IDisposable)d).Dispose(), disposable);
            return disposable;
        }

        public static Observable<Unit> AsObservable(this UnityEvent unityEvent) =>
            Observable.Create<Unit>(observer =>
            {
                UnityAction raise = () => observer.OnNext(Unit.Default);
                unityEvent.AddListener(raise);
                return Disposable.Create(() => unityEvent.RemoveListener(raise));
            });
    }

    [Serializable]
    public partial class SerializableReactiveProperty<T> : ReactiveProperty<T>
    {
        public SerializableReactiveProperty() { }

        public SerializableReactiveProperty(T value) : base(value) { }
    }
}

namespace R3.Triggers
{
    public static partial class ObservableTriggerExtensions
    {
        public static Observable<Unit> UpdateAsObservable(this Component component) =>
            component == null ? Observable.Empty<Unit>() : GetOrAdd<ObservableUpdateTrigger>(component).Observe();

        public static Observable<Unit> FixedUpdateAsObservable(this Component component) =>
            component == null ? Observable.Empty<Unit>() : GetOrAdd<ObservableFixedUpdateTrigger>(component).Observe();

        public static Observable<Unit> OnDisableAsObservable(this Component component) =>
            component == null ? Observable.Empty<Unit>() : GetOrAdd<ObservableDisableTrigger>(component).Observe();

        internal static T GetOrAdd<T>(Component component) where T : MonoBehaviour
        {
            var trigger = component.GetComponent<T>();
            if (trigger == null) trigger = component.gameObject.AddComponent<T>();
            return trigger;
        }
    }

    /// <summary>Raises its observable from one of the GameObject's messages; completes it when destroyed.</summary>
    public abstract partial class ObservableTriggerBase : MonoBehaviour
    {
        [NonSerialized] Subject<Unit> subject;

        internal Observable<Unit> Observe() => subject ??= new Subject<Unit>();

        protected void Raise() => subject?.OnNext(Unit.Default);

        void OnDestroy()
        {
            subject?.OnCompleted();
            subject?.Dispose();
        }
    }

    public partial class ObservableUpdateTrigger : ObservableTriggerBase
    {
        void Update() => Raise();
    }

    public partial class ObservableFixedUpdateTrigger : ObservableTriggerBase
    {
        void FixedUpdate() => Raise();
    }

    public partial class ObservableDisableTrigger : ObservableTriggerBase
    {
        void OnDisable() => Raise();
    }

    /// <summary>Gives a component that is not a MonoBehaviour a destroy token for AddTo.</summary>
    public partial class ObservableDestroyTrigger : MonoBehaviour { }
}
