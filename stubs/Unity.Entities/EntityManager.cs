// Stand-in for Unity.Entities.EntityManager over managed storage: per component type, arrays indexed
// by entity index (values, presence, enabled bits). Unmanaged, managed and shared components, dynamic
// buffers, enableable and cleanup components, singletons and names.
using System;
using System.Collections.Generic;
using Unity.Collections;

namespace Unity.Entities
{
    /// <summary>The storage of one component type (a buffer's element type for buffers).</summary>
    internal abstract class Store
    {
        internal readonly Type type;
        internal readonly bool cleanup;
        internal bool[] has;
        internal bool[] disabled;
        internal int count;

        protected Store(Type type, int capacity)
        {
            this.type = type;
            cleanup = typeof(ICleanupComponentData).IsAssignableFrom(type);
            has = new bool[capacity];
            disabled = new bool[capacity];
        }

        internal bool IsOn(int i) => has[i] && !disabled[i];

        internal abstract object Get(int i);
        internal abstract void Set(int i, object value);
        internal abstract void AddDefault(int i);
        internal abstract void Remove(int i);

        internal virtual void Grow(int capacity)
        {
            Array.Resize(ref has, capacity);
            Array.Resize(ref disabled, capacity);
        }
    }

    internal class Store<T> : Store
    {
        internal T[] values;

        public Store(int capacity) : base(typeof(T), capacity) { values = new T[capacity]; }

        protected Store(Type type, int capacity) : base(type, capacity) { values = new T[capacity]; }

        internal override object Get(int i) => values[i];
        internal override void Set(int i, object value) => values[i] = (T)value;

        internal void Add(int i, T value)
        {
            if (!has[i]) { has[i] = true; count++; }
            disabled[i] = false;
            values[i] = value;
        }

        internal override void AddDefault(int i) => Add(i, default);

        internal override void Remove(int i)
        {
            if (!has[i]) return;
            has[i] = false;
            disabled[i] = false;
            values[i] = default;
            count--;
        }

        internal override void Grow(int capacity)
        {
            base.Grow(capacity);
            Array.Resize(ref values, capacity);
        }
    }

    /// <summary>Buffers of element type T, each a list; handed out as DynamicBuffer views.</summary>
    internal sealed class BufferStore<T> : Store<List<T>> where T : struct
    {
        public BufferStore(int capacity) : base(typeof(T), capacity) { }

        internal override object Get(int i) => new DynamicBuffer<T>(values[i]);
        internal override void Set(int i, object value) { }
        internal override void AddDefault(int i) => Add(i, new List<T>());
    }

    public sealed partial class EntityManager
    {
        /// <summary>
        /// Each component type has one store, indexed by entity index and sized to the entity
        /// capacity, rather than chunks grouped by archetype. So adding or removing a component
        /// never moves an entity, and every store grows with the entity arrays in Grow.
        /// </summary>
        readonly Dictionary<Type, Store> stores = new Dictionary<Type, Store>();
        readonly Dictionary<string, EntityQuery> queries = new Dictionary<string, EntityQuery>();
        readonly Stack<int> free = new Stack<int>();
        int[] versions = new int[64];
        bool[] alive = new bool[64];
        bool[] pendingCleanup = new bool[64];
        /// <summary>
        /// Creation starts at index 1, so that a default Entity, index 0 and version 0, never
        /// matches a live one in Exists.
        /// </summary>
        internal int high = 1; // index 0 is Entity.Null

        internal EntityManager(World world) { World = world; }

        public World World { get; }

        internal int Capacity => alive.Length;

        // ---- entities

        public Entity CreateEntity()
        {
            int i;
            if (free.Count > 0) i = free.Pop();
            else
            {
                if (high == alive.Length) Grow(alive.Length * 2);
                i = high++;
            }
            alive[i] = true;
            // Each reuse of a freed index bumps its version, so an Entity value kept from before
            // the destroy fails Exists. For example, index 5 created at version 1, destroyed and
            // popped again, comes back as version 2.
            versions[i]++;
            return new Entity { Index = i, Version = versions[i] };
        }

        public Entity CreateEntity(params Type[] types)
        {
            var e = CreateEntity();
            foreach (var t in types) GetStore(t).AddDefault(e.Index);
            return e;
        }

        public bool Exists(Entity entity) =>
            entity.Index > 0 && entity.Index < high && alive[entity.Index] && versions[entity.Index] == entity.Version;

        /// <summary>Removes the entity; one with cleanup components keeps only those until they are removed.</summary>
        public void DestroyEntity(Entity entity)
        {
            if (!Exists(entity)) return;
            int i = entity.Index;
            bool keep = false;
            foreach (var s in stores.Values)
            {
                if (!s.has[i]) continue;
                if (s.cleanup) keep = true;
                else s.Remove(i);
            }
            if (keep) pendingCleanup[i] = true;
            else Free(i);
        }

        /// <summary>
        /// The name is dropped here, where Unity keeps it as the entity's debug name.
        /// </summary>
        public void SetName(Entity entity, FixedString64Bytes name)
        {
        }

        void Free(int i)
        {
            alive[i] = false;
            pendingCleanup[i] = false;
            free.Push(i);
        }

        void Grow(int capacity)
        {
            Array.Resize(ref versions, capacity);
            Array.Resize(ref alive, capacity);
            Array.Resize(ref pendingCleanup, capacity);
            foreach (var s in stores.Values) s.Grow(capacity);
        }

        internal bool IsAlive(int i) => alive[i];

        internal Entity EntityAt(int i) => new Entity { Index = i, Version = versions[i] };

        // ---- stores

        internal Store GetStore(Type t)
        {
            if (stores.TryGetValue(t, out var s)) return s;
            var storeType = typeof(IBufferElementData).IsAssignableFrom(t) ? typeof(BufferStore<>) : typeof(Store<>);
            s = (Store)Activator.CreateInstance(storeType.MakeGenericType(t), alive.Length);
            stores[t] = s;
            return s;
        }

        internal Store<T> GetStore<T>() => (Store<T>)GetStore(typeof(T));

        Store Existing(Entity entity, Type t)
        {
            if (!Exists(entity)) throw new ArgumentException($"{entity} does not exist.");
            var s = GetStore(t);
            if (!s.has[entity.Index]) throw new ArgumentException($"{entity} has no {t.Name}.");
            return s;
        }

        void Check(Entity entity)
        {
            if (!Exists(entity)) throw new ArgumentException($"{entity} does not exist.");
        }

        // ---- components

        public bool HasComponent<T>(Entity entity) => Exists(entity) && GetStore(typeof(T)).has[entity.Index];

        public bool AddComponent<T>(Entity entity)
        {
            Check(entity);
            var s = GetStore(typeof(T));
            if (s.has[entity.Index]) return false;
            s.AddDefault(entity.Index);
            return true;
        }

        /// <summary>Adds the component (a struct, or a class for a managed component) or sets it if present.</summary>
        public bool AddComponentData<T>(Entity entity, T componentData) where T : IComponentData
        {
            Check(entity);
            var s = GetStore<T>();
            bool added = !s.has[entity.Index];
            if (added) s.Add(entity.Index, componentData);
            else s.values[entity.Index] = componentData;
            return added;
        }

        public bool RemoveComponent<T>(Entity entity) => RemoveComponent(entity, typeof(T));

        internal bool RemoveComponent(Entity entity, Type t)
        {
            if (!Exists(entity)) return false;
            var s = GetStore(t);
            if (!s.has[entity.Index]) return false;
            s.Remove(entity.Index);
            if (pendingCleanup[entity.Index])
            {
                bool left = false;
                foreach (var o in stores.Values) left |= o.cleanup && o.has[entity.Index];
                if (!left) DestroyEntity(entity);
            }
            return true;
        }

        public T GetComponentData<T>(Entity entity) where T : IComponentData => ((Store<T>)Existing(entity, typeof(T))).values[entity.Index];

        public void SetComponentData<T>(Entity entity, T componentData) where T : IComponentData =>
            ((Store<T>)Existing(entity, typeof(T))).values[entity.Index] = componentData;

        public T GetComponentObject<T>(Entity entity) => ((Store<T>)Existing(entity, typeof(T))).values[entity.Index];

        public void AddSharedComponentManaged<T>(Entity entity, T componentData) where T : struct, ISharedComponentData
        {
            Check(entity);
            GetStore<T>().Add(entity.Index, componentData);
        }

        public DynamicBuffer<T> AddBuffer<T>(Entity entity) where T : struct, IBufferElementData
        {
            Check(entity);
            GetStore(typeof(T)).AddDefault(entity.Index);
            return GetBuffer<T>(entity);
        }

        public DynamicBuffer<T> GetBuffer<T>(Entity entity) where T : struct, IBufferElementData =>
            (DynamicBuffer<T>)Existing(entity, typeof(T)).Get(entity.Index);

        public void SetComponentEnabled<T>(Entity entity, bool value)
        {
            if (!typeof(IEnableableComponent).IsAssignableFrom(typeof(T)))
                throw new ArgumentException($"{typeof(T).Name} is not an IEnableableComponent.");
            Existing(entity, typeof(T)).disabled[entity.Index] = !value;
        }

        // ---- singletons

        public Entity CreateSingleton<T>(T componentData) where T : IComponentData
        {
            // The check counts stores that hold T on any entity, disabled ones included, before
            // creating the singleton entity.
            if (GetStore(typeof(T)).count > 0) throw new InvalidOperationException($"A singleton {typeof(T).Name} already exists.");
            var e = CreateEntity();
            AddComponentData(e, componentData);
            return e;
        }

        /// <summary>The index of the one entity whose component T is on; -1 for none, -2 for several.</summary>
        internal int SingletonIndex(Type t)
        {
            var s = GetStore(t);
            if (s.count == 0) return -1;
            int found = -1;
            for (int i = 1; i < high; i++)
            {
                if (!s.IsOn(i)) continue;
                if (found >= 0) return -2;
                found = i;
            }
            return found;
        }

        internal int RequireSingleton(Type t)
        {
            int i = SingletonIndex(t);
            if (i < 0) throw new InvalidOperationException(i == -1 ? $"No singleton {t.Name} exists." : $"More than one {t.Name} exists, so it is not a singleton.");
            return i;
        }

        // ---- queries

        internal EntityQuery GetQuery(IReadOnlyCollection<Type> all, IReadOnlyCollection<Type> none)
        {
            var a = new SortedSet<string>();
            foreach (var t in all) a.Add(t.AssemblyQualifiedName);
            var n = new SortedSet<string>();
            foreach (var t in none) n.Add(t.AssemblyQualifiedName);
            string key = string.Join("|", a) + "/" + string.Join("|", n);
            if (!queries.TryGetValue(key, out var q)) queries[key] = q = new EntityQuery(this, all, none);
            return q;
        }
    }
}
