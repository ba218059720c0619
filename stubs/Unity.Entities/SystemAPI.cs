// Stand-in for Unity.Entities.SystemAPI, which Unity's code generation rewrites inside systems; here it
// works on the system that is being created or updated (time, singletons, lookups, queries).
using System;

namespace Unity.Entities
{
    public static partial class SystemAPI
    {
        static EntityManager Manager => SystemState.Running.EntityManager;

        public static TimeData Time => SystemState.Running.World.Time;

        public static T GetSingleton<T>() where T : struct, IComponentData =>
            Manager.GetStore<T>().values[Manager.RequireSingleton(typeof(T))];

        public static RefRW<T> GetSingletonRW<T>() where T : struct, IComponentData =>
            new RefRW<T>(Manager.GetStore<T>(), Manager.RequireSingleton(typeof(T)));

        public static bool TryGetSingleton<T>(out T value) where T : struct, IComponentData
        {
            int i = Manager.SingletonIndex(typeof(T));
            value = i > 0 ? Manager.GetStore<T>().values[i] : default;
            return i > 0;
        }

        public static bool HasSingleton<T>() => Manager.SingletonIndex(typeof(T)) > 0;

        public static void SetSingleton<T>(T value) where T : struct, IComponentData =>
            Manager.GetStore<T>().values[Manager.RequireSingleton(typeof(T))] = value;

        public static bool Exists(Entity entity) => Manager.Exists(entity);

        public static void SetComponent<T>(Entity entity, T component) where T : struct, IComponentData => Manager.SetComponentData(entity, component);

        /// <summary>
        /// isReadOnly is ignored here, so the lookup always allows writes; in Unity, with safety
        /// checks on, writing through a read-only lookup throws.
        /// </summary>
        public static ComponentLookup<T> GetComponentLookup<T>(bool isReadOnly = false) where T : struct, IComponentData => new ComponentLookup<T>(Manager);

        public static EntityStorageInfoLookup GetEntityStorageInfoLookup() => new EntityStorageInfoLookup(Manager);

        public static EntityQueryBuilder QueryBuilder() => default;

        public static QueryEnumerable<T1> Query<T1>() => new QueryEnumerable<T1> { description = new QueryDescription(typeof(T1)) };

        public static QueryEnumerable<T1, T2> Query<T1, T2>() => new QueryEnumerable<T1, T2> { description = new QueryDescription(typeof(T1), typeof(T2)) };

        public static partial class ManagedAPI
        {
            public static T GetSingleton<T>() where T : class, IComponentData =>
                Manager.GetStore<T>().values[Manager.RequireSingleton(typeof(T))];
        }
    }
}
