// Stand-in for ObservableCollections.R3 (the R3 glue of Cysharp ObservableCollections):
// ObserveAdd / ObserveRemove turn an ObservableList's events into R3 observables.
using System;

namespace ObservableCollections.R3
{
    public static partial class ObservableCollectionR3Extensions
    {
        /// <summary>
        /// This takes no cancellation token, unlike the library's ObserveAdd, which accepts one to
        /// end the stream.
        /// </summary>
        public static global::R3.Observable<CollectionAddEvent<T>> ObserveAdd<T>(this ObservableList<T> source)
        {
            return global::R3.Observable.Create<CollectionAddEvent<T>>(observer =>
            {
                Action<CollectionAddEvent<T>> handler = observer.OnNext;
                source.added += handler;
                return global::R3.Disposable.Create(() => source.added -= handler);
            });
        }

        public static global::R3.Observable<CollectionRemoveEvent<T>> ObserveRemove<T>(this ObservableList<T> source)
        {
            return global::R3.Observable.Create<CollectionRemoveEvent<T>>(observer =>
            {
                Action<CollectionRemoveEvent<T>> handler = observer.OnNext;
                source.removed += handler;
                return global::R3.Disposable.Create(() => source.removed -= handler);
            });
        }
    }
}
