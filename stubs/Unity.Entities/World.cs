// Stand-in for Unity.Entities.World, DefaultWorldInitialization and ScriptBehaviourUpdateOrder: a world
// holds an EntityManager and systems; the default initialization creates every system of the given
// assemblies (and the built-in ones) in their groups, and the player loop updates the root groups
// (Initialization at Initialization, Simulation at Update, Presentation at PreLateUpdate).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

namespace Unity.Entities
{
    public sealed partial class World : IDisposable
    {
        static readonly List<World> live = new List<World>();
        readonly Dictionary<Type, ComponentSystemBase> systems = new Dictionary<Type, ComponentSystemBase>();
        readonly List<ComponentSystemBase> created = new List<ComponentSystemBase>();
        internal List<(LoopStage, Action)> hooks;

        static World()
        {
            // A fresh engine has no worlds: they go with the objects that fed them.
            Engine.OnReset += () => { foreach (var w in live.ToArray()) w.Dispose(); };
        }

        public World(string name)
        {
            EntityManager = new EntityManager(this);
            IsCreated = true;
            live.Add(this);
        }

        public static World DefaultGameObjectInjectionWorld { get; set; }

        public EntityManager EntityManager { get; }
        public bool IsCreated { get; private set; }
        public TimeData Time { get; internal set; }

        internal T GetExistingSystemManaged<T>() where T : ComponentSystemBase => systems.TryGetValue(typeof(T), out var s) ? (T)s : null;

        /// <summary>Creates the system (a SystemBase class or an ISystem struct) and calls its OnCreate, unless it exists.</summary>
        internal ComponentSystemBase GetOrCreate(Type type)
        {
            if (systems.TryGetValue(type, out var s)) return s;
            var instance = Activator.CreateInstance(type, true);
            s = instance as ComponentSystemBase ?? new UnmanagedSystem((ISystem)instance);
            s.state = new SystemState(this, type);
            systems[type] = s;
            created.Add(s);
            s.state.Run(s.Create);
            return s;
        }

        /// <summary>Adds a frame's delta time to the world's clock, as Unity's world time system does.</summary>
        internal void AdvanceTime(float deltaTime) => Time = new TimeData(Time.ElapsedTime + deltaTime, deltaTime);

        public void Dispose()
        {
            if (!IsCreated) return;
            ScriptBehaviourUpdateOrder.RemoveWorldFromPlayerLoop(this);
            for (int i = created.Count - 1; i >= 0; i--) created[i].state.Run(created[i].Destroy);
            IsCreated = false;
            live.Remove(this);
            if (DefaultGameObjectInjectionWorld == this) DefaultGameObjectInjectionWorld = null;
        }
    }

    public static partial class ScriptBehaviourUpdateOrder
    {
        public static void AppendWorldToCurrentPlayerLoop(World world)
        {
            if (world.hooks != null) return;
            world.hooks = new List<(LoopStage, Action)>
            {
                (LoopStage.Initialization, () =>
                {
                    world.AdvanceTime(UnityEngine.Time.deltaTime);
                    world.GetExistingSystemManaged<InitializationSystemGroup>()?.Update();
                }),
                (LoopStage.Update, () => world.GetExistingSystemManaged<SimulationSystemGroup>()?.Update()),
                (LoopStage.PreLateUpdate, () => world.GetExistingSystemManaged<PresentationSystemGroup>()?.Update()),
            };
            foreach (var (stage, action) in world.hooks) Engine.Register(stage, action);
        }

        internal static void RemoveWorldFromPlayerLoop(World world)
        {
            if (world.hooks == null) return;
            foreach (var (stage, action) in world.hooks) Engine.Unregister(stage, action);
            world.hooks = null;
        }
    }

    public static partial class DefaultWorldInitialization
    {
        static readonly Type[] Roots = { typeof(InitializationSystemGroup), typeof(SimulationSystemGroup), typeof(PresentationSystemGroup) };

        /// <summary>
        /// What Unity does at start: the default world with every system of the given assemblies and
        /// the built-in ones, hooked into the player loop.
        /// </summary>
        public static World Initialize(string defaultWorldName, params Assembly[] assemblies)
        {
            var world = new World(defaultWorldName);
            World.DefaultGameObjectInjectionWorld = world;
            AddSystemsToRootLevelSystemGroups(world, GetAllSystems(assemblies));
            ScriptBehaviourUpdateOrder.AppendWorldToCurrentPlayerLoop(world);
            return world;
        }

        /// <summary>The concrete system types of the assemblies, with the built-in systems of Unity.Entities first.</summary>
        static IReadOnlyList<Type> GetAllSystems(params Assembly[] assemblies)
        {
            return new[] { typeof(World).Assembly }.Concat(assemblies).Distinct()
                .SelectMany(a => a.GetTypes().Where(t => a != typeof(World).Assembly || t.Namespace?.StartsWith("Unity.") == true))
                .Where(IsSystem)
                .ToList();
        }

        static bool IsSystem(Type t) =>
            !t.IsAbstract && !t.ContainsGenericParameters && t != typeof(UnmanagedSystem) &&
            (typeof(ComponentSystemBase).IsAssignableFrom(t) || t.IsValueType && typeof(ISystem).IsAssignableFrom(t));

        /// <summary>Creates the systems (and the groups they name), puts each in its group and sorts the groups.</summary>
        public static void AddSystemsToRootLevelSystemGroups(World world, IEnumerable<Type> systemTypes)
        {
            foreach (var root in Roots) world.GetOrCreate(root);
            foreach (var type in systemTypes) Place(world, type);
            foreach (var root in Roots) ((ComponentSystemGroup)world.GetOrCreate(root)).SortSystems();
        }

        static void Place(World world, Type type)
        {
            if (Roots.Contains(type)) return;
            var group = type.GetCustomAttribute<UpdateInGroupAttribute>()?.GroupType ?? typeof(SimulationSystemGroup);
            Place(world, group);
            var system = world.GetOrCreate(type);
            ((ComponentSystemGroup)world.GetOrCreate(group)).Add(system);
        }
    }
}
