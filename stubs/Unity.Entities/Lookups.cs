// Stand-in for Unity.Entities lookups and buffers: ComponentLookup (random access to a component by
// entity), EntityStorageInfoLookup (whether an entity exists) and DynamicBuffer (a view of an entity's
// buffer; copies share the elements).
using System;
using System.Collections.Generic;

namespace Unity.Entities
{
    public partial struct ComponentLookup<T> where T : struct, IComponentData
    {
        readonly EntityManager manager;
        readonly Store<T> store;

        internal ComponentLookup(EntityManager manager)
        {
            this.manager = manager;
            store = manager.GetStore<T>();
        }

        /// <summary>The lookup reads the storage directly, so there is nothing to refresh.</summary>
        public void Update(ref SystemState state)
        {
        }

        public bool HasComponent(Entity entity) => manager.Exists(entity) && store.has[entity.Index];

        public bool TryGetComponent(Entity entity, out T component)
        {
            bool has = HasComponent(entity);
            component = has ? store.values[entity.Index] : default;
            return has;
        }

        public T this[Entity entity]
        {
            get => HasComponent(entity) ? store.values[entity.Index] : throw new ArgumentException($"{entity} has no {typeof(T).Name}.");
            set
            {
                if (!HasComponent(entity)) throw new ArgumentException($"{entity} has no {typeof(T).Name}.");
                store.values[entity.Index] = value;
            }
        }
    }

    public partial struct EntityStorageInfoLookup
    {
        readonly EntityManager manager;

        internal EntityStorageInfoLookup(EntityManager manager) { this.manager = manager; }

        public bool Exists(Entity entity) => manager.Exists(entity);
    }

    public partial struct DynamicBuffer<T> where T : struct
    {
        readonly List<T> items;

        internal DynamicBuffer(List<T> items) { this.items = items; }

        public int Length => items.Count;

        public T this[int index] => items[index];

        public int Add(T element)
        {
            items.Add(element);
            return items.Count - 1;
        }

        public void RemoveRange(int index, int count) => items.RemoveRange(index, count);
    }
}
