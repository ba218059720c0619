// Stand-in for Unity.Entities systems: ISystem (unmanaged systems, kept boxed) and SystemBase,
// SystemState, ComponentSystemGroup with its members sorted by UpdateInGroup (OrderFirst),
// UpdateBefore and UpdateAfter, the built-in groups, the fixed-rate group and the entity command buffer
// systems. A system updates only while its RequireForUpdate queries match, and with
// [RequireMatchingQueriesForUpdate] only while one of the queries it uses matches.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

namespace Unity.Entities
{
    public partial struct WorldUnmanaged
    {
        internal World world;

        internal WorldUnmanaged(World world) { this.world = world; }

        public TimeData Time => world.Time;
    }

    public sealed partial class SystemState
    {
        [ThreadStatic] static SystemState current;
        readonly List<EntityQuery> queries = new List<EntityQuery>();
        readonly List<EntityQuery> required = new List<EntityQuery>();
        readonly bool requireMatching;

        internal SystemState(World world, Type systemType)
        {
            World = world;
            requireMatching = systemType.IsDefined(typeof(RequireMatchingQueriesForUpdateAttribute), false);
        }

        /// <summary>The state of the system being created or updated: what SystemAPI works on.</summary>
        internal static SystemState Running => current ?? throw new InvalidOperationException("SystemAPI is only available inside a system.");

        internal static SystemState Current => current;

        public World World { get; }
        public EntityManager EntityManager => World.EntityManager;
        public WorldUnmanaged WorldUnmanaged => new WorldUnmanaged(World);
        /// <summary>
        /// Temp is returned here; Unity gives a per-world rewindable allocator whose memory lives a
        /// couple of world updates.
        /// </summary>
        public Allocator WorldUpdateAllocator => Allocator.Temp;
        public JobHandle Dependency { get; set; }

        public void RequireForUpdate<T>() => RequireForUpdate(EntityManager.GetQuery(new[] { typeof(T) }, Type.EmptyTypes));

        public void RequireForUpdate(EntityQuery query)
        {
            AddQuery(query);
            if (!required.Contains(query)) required.Add(query);
        }

        public EntityQuery GetEntityQuery(params Type[] componentTypes) => AddQuery(EntityManager.GetQuery(componentTypes, Type.EmptyTypes));

        /// <summary>
        /// isReadOnly is ignored here, as in SystemAPI.GetComponentLookup, so writes through the
        /// lookup are always allowed.
        /// </summary>
        public ComponentLookup<T> GetComponentLookup<T>(bool isReadOnly = false) where T : struct, IComponentData => new ComponentLookup<T>(EntityManager);

        internal EntityQuery AddQuery(EntityQuery query)
        {
            if (!queries.Contains(query)) queries.Add(query);
            return query;
        }

        internal bool ShouldRun()
        {
            foreach (var q in required) if (q.IsEmpty) return false;
            return !requireMatching || queries.Count == 0 || queries.Any(q => !q.IsEmpty);
        }

        internal void Run(Action action)
        {
            var previous = current;
            current = this;
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { current = previous; }
        }
    }

    /// <summary>An unmanaged system; every callback is optional.</summary>
    public partial interface ISystem
    {
        void OnCreate(ref SystemState state) { }
        void OnUpdate(ref SystemState state) { }
        void OnDestroy(ref SystemState state) { }
    }

    public abstract partial class ComponentSystemBase
    {
        internal SystemState state;
        bool running;

        public World World => state.World;
        public EntityManager EntityManager => state.EntityManager;

        /// <summary>The system's own type (the struct's, for an ISystem).</summary>
        internal virtual Type SystemType => GetType();

        internal abstract void Create();
        internal abstract void Destroy();
        internal abstract void Step();
        internal virtual void StartRunning() { }

        Action step;

        public void Update()
        {
            if (!state.ShouldRun())
            {
                // Unity calls OnStopRunning when a running system stops matching; this stub has no
                // such callback and only clears the flag, so OnStartRunning fires again when the
                // system next runs.
                running = false;
                return;
            }
            if (!running) { running = true; state.Run(StartRunning); }
            state.Run(step ??= Step);
        }
    }

    public abstract partial class SystemBase : ComponentSystemBase
    {
        public JobHandle Dependency { get => state.Dependency; set => state.Dependency = value; }

        protected virtual void OnCreate() { }
        protected abstract void OnUpdate();
        protected virtual void OnDestroy() { }
        protected virtual void OnStartRunning() { }

        protected void RequireForUpdate<T>() => state.RequireForUpdate<T>();

        internal override void Create() => OnCreate();
        internal override void Destroy() => OnDestroy();
        internal override void Step() => OnUpdate();
        internal override void StartRunning() => OnStartRunning();
    }

    /// <summary>Holds a boxed ISystem struct so that its fields persist between calls.</summary>
    internal sealed class UnmanagedSystem : ComponentSystemBase
    {
        readonly ISystem system;

        internal UnmanagedSystem(ISystem system) { this.system = system; }

        internal override Type SystemType => system.GetType();
        internal object Boxed => system;

        internal override void Create() { var s = state; system.OnCreate(ref s); }
        internal override void Destroy() { var s = state; system.OnDestroy(ref s); }
        internal override void Step() { var s = state; system.OnUpdate(ref s); }
    }

    public partial class ComponentSystemGroup : SystemBase
    {
        internal readonly List<ComponentSystemBase> members = new List<ComponentSystemBase>();
        bool sorted;

        internal void Add(ComponentSystemBase system)
        {
            if (members.Contains(system)) return;
            members.Add(system);
            sorted = false;
        }

        protected override void OnUpdate()
        {
            if (!sorted) SortSystems();
            // Systems added during the pass (unsorted until the next one) wait for the next pass.
            for (int i = 0, count = members.Count; i < count; i++) members[i].Update();
        }

        /// <summary>Orders the members: OrderFirst ones, then the rest, each by UpdateBefore/UpdateAfter.</summary>
        internal void SortSystems()
        {
            int Bucket(ComponentSystemBase s)
            {
                var a = s.SystemType.GetCustomAttribute<UpdateInGroupAttribute>();
                // OrderLast is not read, so such systems sort among the rest; Unity places them
                // after all other members of the group.
                return a != null && a.GroupType == SystemType && a.OrderFirst ? 0 : 1;
            }
            var result = new List<ComponentSystemBase>();
            foreach (var bucket in members.GroupBy(Bucket).OrderBy(g => g.Key))
                result.AddRange(Sort(bucket.OrderBy(s => s.SystemType.FullName, StringComparer.Ordinal).ToList()));
            members.Clear();
            members.AddRange(result);
            sorted = true;
            foreach (var g in members.OfType<ComponentSystemGroup>()) g.SortSystems();
        }

        static IEnumerable<ComponentSystemBase> Sort(List<ComponentSystemBase> list)
        {
            var byType = list.ToDictionary(s => s.SystemType);
            var after = list.ToDictionary(s => s, s => new HashSet<ComponentSystemBase>());
            foreach (var s in list)
            {
                foreach (var a in s.SystemType.GetCustomAttributes<UpdateAfterAttribute>())
                    if (byType.TryGetValue(a.SystemType, out var o) && o != s) after[s].Add(o);
                foreach (var b in s.SystemType.GetCustomAttributes<UpdateBeforeAttribute>())
                    if (byType.TryGetValue(b.SystemType, out var o) && o != s) after[o].Add(s);
            }
            var done = new List<ComponentSystemBase>();
            while (done.Count < list.Count)
            {
                var next = list.FirstOrDefault(s => !done.Contains(s) && after[s].All(done.Contains));
                if (next == null)
                {
                    // Unity throws on an ordering cycle; this stub logs it and takes the first
                    // unplaced system, in name order, so sorting still finishes.
                    Debug.LogError("Systems order each other in a cycle: " + string.Join(", ", list.Where(s => !done.Contains(s)).Select(s => s.SystemType.Name)));
                    next = list.First(s => !done.Contains(s));
                }
                done.Add(next);
            }
            return done;
        }
    }

    public partial class InitializationSystemGroup : ComponentSystemGroup
    {
    }

    public partial class SimulationSystemGroup : ComponentSystemGroup
    {
    }

    public partial class PresentationSystemGroup : ComponentSystemGroup
    {
    }

    /// <summary>Updates its members at a fixed rate: as many steps as the world's time has passed, each with Timestep as its delta.</summary>
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    public partial class FixedStepSimulationSystemGroup : ComponentSystemGroup
    {
        const int MaxStepsPerUpdate = 20;
        /// <summary>
        /// The rate is fixed at 1/60 s here; Unity's group starts at the same rate but lets
        /// Timestep be set.
        /// </summary>
        const float Timestep = 1f / 60f;
        double last = double.NaN;

        protected override void OnUpdate()
        {
            var outer = World.Time;
            if (double.IsNaN(last)) last = outer.ElapsedTime - Timestep;
            for (int n = 0; outer.ElapsedTime - last >= Timestep - 1e-6 && n < MaxStepsPerUpdate; n++)
            {
                last += Timestep;
                World.Time = new TimeData(last, Timestep);
                base.OnUpdate();
            }
            if (outer.ElapsedTime - last >= Timestep) last = outer.ElapsedTime;
            World.Time = outer;
        }
    }

    /// <summary>Plays back, when it updates, the command buffers made from its singleton since its last update.</summary>
    public abstract partial class EntityCommandBufferSystem : SystemBase
    {
        internal readonly List<EntityCommandBuffer> pending = new List<EntityCommandBuffer>();

        protected override void OnUpdate()
        {
            var buffers = pending.ToArray();
            pending.Clear();
            foreach (var ecb in buffers) ecb.Playback(EntityManager);
        }
    }

    [UpdateInGroup(typeof(PresentationSystemGroup), OrderFirst = true)]
    public partial class BeginPresentationEntityCommandBufferSystem : EntityCommandBufferSystem
    {
        protected override void OnCreate() => EntityManager.CreateSingleton(new Singleton { system = this });

        public partial struct Singleton : IComponentData
        {
            internal EntityCommandBufferSystem system;

            public EntityCommandBuffer CreateCommandBuffer(WorldUnmanaged world)
            {
                var ecb = new EntityCommandBuffer(Allocator.TempJob);
                system.pending.Add(ecb);
                return ecb;
            }
        }
    }
}

namespace Unity.Scenes
{
    [Unity.Entities.UpdateInGroup(typeof(Unity.Entities.InitializationSystemGroup))]
    public partial class SceneSystemGroup : Unity.Entities.ComponentSystemGroup
    {
    }
}
