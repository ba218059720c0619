// Stand-in for Unity.Collections over managed memory: NativeArray, NativeList, the parallel hash
// containers, FixedString64Bytes, Allocator, CollectionHelper and the [ReadOnly] attribute. Copies of
// a container share its storage, as the native ones share their pointer.
using System;
using System.Collections.Generic;
using Unity.Jobs;

namespace Unity.Collections
{
    public enum Allocator { Temp = 2, TempJob = 3, Persistent = 4 }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property)]
    public partial class ReadOnlyAttribute : Attribute
    {
    }

    public static partial class CollectionHelper
    {
        public static NativeArray<T> CreateNativeArray<T>(int length, Allocator allocator) where T : struct => new NativeArray<T>(length, allocator);
    }

    public partial struct NativeArray<T> where T : struct
    {
        internal T[] array;
        readonly int length;

        /// <summary>
        /// The allocator is ignored here and the storage is a managed array, where Unity takes
        /// native memory from the allocator.
        /// </summary>
        public NativeArray(int length, Allocator allocator)
        {
            array = new T[length];
            this.length = length;
        }

        internal NativeArray(T[] array, int length)
        {
            this.array = array;
            this.length = length;
        }

        public int Length => length;

        public T this[int index]
        {
            // The index is checked on every access here, where Unity checks it only while its
            // safety checks are on.
            get { if ((uint)index >= (uint)length) throw new IndexOutOfRangeException(); return array[index]; }
            set { if ((uint)index >= (uint)length) throw new IndexOutOfRangeException(); array[index] = value; }
        }
    }

    public partial struct NativeList<T> : IDisposable where T : struct
    {
        sealed class Data
        {
            public T[] Items;
            public int Count;
        }

        Data data;

        /// <summary>
        /// As with NativeArray, the allocator is ignored and the items live in a managed array that
        /// doubles when full.
        /// </summary>
        public NativeList(int initialCapacity, Allocator allocator)
        {
            data = new Data { Items = new T[Math.Max(1, initialCapacity)] };
        }

        public bool IsCreated => data != null && data.Items != null;
        public int Length => data.Count;

        public T this[int index]
        {
            get { if ((uint)index >= (uint)data.Count) throw new IndexOutOfRangeException(); return data.Items[index]; }
        }

        public void Add(in T value)
        {
            if (data.Count == data.Items.Length) Array.Resize(ref data.Items, data.Items.Length * 2);
            data.Items[data.Count++] = value;
        }

        public void Clear() => data.Count = 0;

        public bool Contains(T value) => Array.IndexOf(data.Items, value, 0, data.Count) >= 0;

        public void Sort<U>(U comparer) where U : IComparer<T> => Array.Sort(data.Items, 0, data.Count, comparer);

        /// <summary>A view of the items the list holds now (jobs run at once, so "deferred" is now).</summary>
        public NativeArray<T> AsDeferredJobArray() => new NativeArray<T>(data.Items, data.Count);

        public void Dispose() { if (data != null) { data.Items = null; data.Count = 0; } }
        /// <summary>
        /// The list is disposed at once and a default handle comes back, where Unity disposes it
        /// only after the given job completes.
        /// </summary>
        public JobHandle Dispose(JobHandle dependsOn) { Dispose(); return default; }
    }

    public partial struct NativeParallelMultiHashMapIterator<TKey> where TKey : struct
    {
        internal TKey key;
        internal int next;
    }

    public partial struct NativeParallelMultiHashMap<TKey, TValue> where TKey : struct, IEquatable<TKey> where TValue : struct
    {
        Dictionary<TKey, List<TValue>> map;

        public NativeParallelMultiHashMap(int capacity, Allocator allocator)
        {
            map = new Dictionary<TKey, List<TValue>>(capacity);
        }

        public void Add(TKey key, TValue value)
        {
            if (!map.TryGetValue(key, out var list)) map[key] = list = new List<TValue>();
            list.Add(value);
        }

        public bool TryGetFirstValue(TKey key, out TValue item, out NativeParallelMultiHashMapIterator<TKey> it)
        {
            it = new NativeParallelMultiHashMapIterator<TKey> { key = key, next = 0 };
            return TryGetNextValue(out item, ref it);
        }

        public bool TryGetNextValue(out TValue item, ref NativeParallelMultiHashMapIterator<TKey> it)
        {
            item = default;
            // Values for a key come back in the order they were added, which the native map does
            // not promise.
            if (!map.TryGetValue(it.key, out var list) || it.next >= list.Count) return false;
            item = list[it.next++];
            return true;
        }

        public ParallelWriter AsParallelWriter() => new ParallelWriter { owner = this };

        public JobHandle Dispose(JobHandle dependsOn) { map = null; return default; }

        public partial struct ParallelWriter
        {
            internal NativeParallelMultiHashMap<TKey, TValue> owner;

            /// <summary>
            /// Adds go straight to the owner's dictionary, which grows as needed, where Unity's
            /// parallel writer cannot grow the map past its capacity.
            /// </summary>
            public void Add(TKey key, TValue value) => owner.Add(key, value);
        }
    }

    public partial struct NativeParallelHashSet<T> where T : struct, IEquatable<T>
    {
        HashSet<T> set;

        public NativeParallelHashSet(int capacity, Allocator allocator)
        {
            set = new HashSet<T>(capacity);
        }

        public bool Add(T item) => set.Add(item);
        public bool Contains(T item) => set.Contains(item);

        /// <summary>
        /// The set is dropped at once and a default handle comes back, instead of after the given
        /// job.
        /// </summary>
        public JobHandle Dispose(JobHandle dependsOn) { set = null; return default; }
    }

    [Serializable]
    public partial struct FixedString64Bytes
    {
        readonly string value;

        public FixedString64Bytes(string source)
        {
            // Any length is kept here, where the native type holds at most 61 UTF-8 bytes.
            value = source ?? string.Empty;
        }

        public static implicit operator FixedString64Bytes(string s) => new FixedString64Bytes(s);
        public override string ToString() => value ?? string.Empty;
    }
}
