// Stand-in for Cysharp ObservableCollections' ObservableList<T> and its add/remove events: a list
// that tells its observers of each item added or removed (Clear resets it without remove events).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ObservableCollections
{
    public sealed partial class ObservableList<T> : IReadOnlyList<T>
    {
        readonly List<T> list = new List<T>();

        [NonSerialized] internal Action<CollectionAddEvent<T>> added;
        [NonSerialized] internal Action<CollectionRemoveEvent<T>> removed;

        public int Count => list.Count;

        public T this[int index] => list[index];

        public void Add(T item)
        {
            list.Add(item);
            added?.Invoke(new CollectionAddEvent<T>(item));
        }

        public bool Remove(T item)
        {
            if (!list.Remove(item)) return false;
            removed?.Invoke(new CollectionRemoveEvent<T>(item));
            return true;
        }

        public void Clear() => list.Clear();

        public IEnumerator<T> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    public readonly partial struct CollectionAddEvent<T>
    {
        /// <summary>
        /// Only the item is carried here. The library's add and remove events also give the item's
        /// index.
        /// </summary>
        public readonly T Value;

        public CollectionAddEvent(T value) { Value = value; }
    }

    public readonly partial struct CollectionRemoveEvent<T>
    {
        public readonly T Value;

        public CollectionRemoveEvent(T value) { Value = value; }
    }
}
