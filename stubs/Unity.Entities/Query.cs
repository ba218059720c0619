// Stand-in for Unity.Entities queries: EntityQuery (all of some components, enabled, and none of
// others), EntityQueryBuilder, and the SystemAPI.Query enumerables (plain values, RefRO/RefRW, with
// entity access). Entities are visited in index order; a foreach works on a snapshot taken at its start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Unity.Entities
{
    public sealed partial class EntityQuery
    {
        readonly EntityManager manager;
        readonly Store[] all;
        readonly Store[] none;

        internal EntityQuery(EntityManager manager, IEnumerable<Type> all, IEnumerable<Type> none)
        {
            this.manager = manager;
            this.all = all.Select(manager.GetStore).ToArray();
            this.none = none.Select(manager.GetStore).ToArray();
        }

        internal EntityManager Manager => manager;

        internal bool IsEmpty => !Any();

        public int CalculateEntityCount()
        {
            int n = 0;
            Visit(_ => { n++; return true; });
            return n;
        }

        internal bool Any()
        {
            bool found = false;
            Visit(_ => { found = true; return false; });
            return found;
        }

        internal List<int> Indices()
        {
            var list = new List<int>();
            Visit(i => { list.Add(i); return true; });
            return list;
        }

        /// <summary>Calls visit for each matching entity index in order until it returns false.</summary>
        void Visit(Func<int, bool> visit)
        {
            foreach (var s in all) if (s.count == 0) return;
            // Entities are visited in ascending index order here, which lets callers rely on a
            // fixed order; Unity walks a query chunk by chunk instead, so its order follows
            // archetypes and chunks, not entity indices.
            for (int i = 1; i < manager.high; i++)
            {
                if (!manager.IsAlive(i) || !Matches(i)) continue;
                if (!visit(i)) return;
            }
        }

        bool Matches(int i)
        {
            foreach (var s in all) if (!s.IsOn(i)) return false;
            foreach (var s in none) if (s.IsOn(i)) return false;
            return true;
        }
    }

    /// <summary>Builds a query from component types; Build makes it in the system being created or updated.</summary>
    public partial struct EntityQueryBuilder
    {
        List<Type> all;
        List<Type> none;

        EntityQueryBuilder With(ref List<Type> list, params Type[] types)
        {
            (list ??= new List<Type>()).AddRange(types);
            return this;
        }

        public EntityQueryBuilder WithAll<T1, T2, T3>() => With(ref all, typeof(T1), typeof(T2), typeof(T3));
        public EntityQueryBuilder WithAllRW<T1>() => With(ref all, typeof(T1));

        public EntityQuery Build()
        {
            var state = SystemState.Running;
            return state.AddQuery(state.EntityManager.GetQuery(all ?? new List<Type>(), none ?? new List<Type>()));
        }
    }

    /// <summary>What SystemAPI.Query iterates: component types, extra required and excluded ones.</summary>
    internal sealed class QueryDescription
    {
        internal readonly List<Type> all = new List<Type>();
        internal readonly List<Type> none = new List<Type>();

        internal QueryDescription(params Type[] items)
        {
            foreach (var t in items) all.Add(ComponentOf(t));
        }

        static Type ComponentOf(Type t)
        {
            if (!t.IsGenericType) return t;
            var d = t.GetGenericTypeDefinition();
            return d == typeof(RefRO<>) || d == typeof(RefRW<>) || d == typeof(DynamicBuffer<>) ? t.GetGenericArguments()[0] : t;
        }

        internal QueryDescription With<T>(bool required)
        {
            (required ? all : none).Add(typeof(T));
            return this;
        }

        internal (EntityManager manager, List<int> indices) Run()
        {
            var state = SystemState.Running;
            var query = state.AddQuery(state.EntityManager.GetQuery(all, none));
            return (state.EntityManager, query.Indices());
        }

        internal static T Fetch<T>(EntityManager manager, int i)
        {
            var store = manager.GetStore(ComponentOf(typeof(T)));
            if (typeof(IRefInit).IsAssignableFrom(typeof(T)))
            {
                object r = default(T);
                ((IRefInit)r).Init(store, i);
                return (T)r;
            }
            return (T)store.Get(i);
        }
    }

    public partial struct QueryEnumerable<T1> : IEnumerable<T1>
    {
        internal QueryDescription description;

        public QueryEnumerable<T1> WithAll<T>() { description.With<T>(true); return this; }
        public QueryEnumerable<T1> WithNone<T>() { description.With<T>(false); return this; }
        public QueryEnumerableWithEntity<T1> WithEntityAccess() => new QueryEnumerableWithEntity<T1> { description = description };

        public IEnumerator<T1> GetEnumerator()
        {
            // The matching indices are gathered once, when enumeration starts. As a result,
            // entities created, destroyed or changed during the loop do not change which ones it
            // visits. In Unity, a structural change inside such a foreach throws instead.
            var (m, indices) = description.Run();
            foreach (var i in indices) yield return QueryDescription.Fetch<T1>(m, i);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial struct QueryEnumerableWithEntity<T1> : IEnumerable<(T1, Entity)>
    {
        internal QueryDescription description;

        public IEnumerator<(T1, Entity)> GetEnumerator()
        {
            var (m, indices) = description.Run();
            foreach (var i in indices) yield return (QueryDescription.Fetch<T1>(m, i), m.EntityAt(i));
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial struct QueryEnumerable<T1, T2>
    {
        internal QueryDescription description;

        public QueryEnumerable<T1, T2> WithNone<T>() { description.With<T>(false); return this; }
        public QueryEnumerableWithEntity<T1, T2> WithEntityAccess() => new QueryEnumerableWithEntity<T1, T2> { description = description };
    }

    public partial struct QueryEnumerableWithEntity<T1, T2> : IEnumerable<(T1, T2, Entity)>
    {
        internal QueryDescription description;

        public IEnumerator<(T1, T2, Entity)> GetEnumerator()
        {
            var (m, indices) = description.Run();
            foreach (var i in indices) yield return (QueryDescription.Fetch<T1>(m, i), QueryDescription.Fetch<T2>(m, i), m.EntityAt(i));
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
