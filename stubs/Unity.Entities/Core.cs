// Stand-in for Unity.Entities basic types: Entity, the component interfaces, the system and job
// attributes, TimeData, RefRO/RefRW, UnityObjectRef and the TypeRegistry that generated registries name.
using System;

namespace Unity.Entities
{
    public partial struct Entity : IEquatable<Entity>
    {
        public int Index;
        public int Version;

        public static Entity Null => default;

        public static bool operator ==(Entity a, Entity b) => a.Index == b.Index && a.Version == b.Version;
        public static bool operator !=(Entity a, Entity b) => !(a == b);
        public bool Equals(Entity other) => this == other;
        public override bool Equals(object obj) => obj is Entity e && this == e;
        public override int GetHashCode() => Index * 397 ^ Version;
        public override string ToString() => this == Null ? "Entity.Null" : $"Entity({Index}:{Version})";
    }

    public partial interface IComponentData
    {
    }

    public partial interface ISharedComponentData
    {
    }

    public partial interface IBufferElementData
    {
    }

    /// <summary>A component of this kind can be switched off without removing it; queries skip disabled ones.</summary>
    public partial interface IEnableableComponent
    {
    }

    /// <summary>A component of this kind keeps its destroyed entity alive until it is removed.</summary>
    public partial interface ICleanupComponentData
    {
    }

    [AttributeUsage(AttributeTargets.Struct)]
    public partial class InternalBufferCapacityAttribute : Attribute
    {
        public InternalBufferCapacityAttribute(int capacity)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public partial class UpdateInGroupAttribute : Attribute
    {
        public UpdateInGroupAttribute(Type groupType) { GroupType = groupType; }

        public Type GroupType { get; }
        public bool OrderFirst { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public partial class UpdateBeforeAttribute : Attribute
    {
        public UpdateBeforeAttribute(Type systemType) { SystemType = systemType; }

        public Type SystemType { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public partial class UpdateAfterAttribute : Attribute
    {
        public UpdateAfterAttribute(Type systemType) { SystemType = systemType; }

        public Type SystemType { get; }
    }

    /// <summary>The system updates only while one of the queries it uses matches an entity.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public partial class RequireMatchingQueriesForUpdateAttribute : Attribute
    {
    }

    /// <summary>On an IJobEntity: entities must also have these components.</summary>
    [AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
    public partial class WithAllAttribute : Attribute
    {
        public WithAllAttribute(params Type[] types) { Types = types; }

        public Type[] Types { get; }
    }

    /// <summary>On an int parameter of IJobEntity.Execute: the entity's index in the job's query.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public partial class EntityIndexInQueryAttribute : Attribute
    {
    }

    public readonly partial struct TimeData
    {
        public readonly double ElapsedTime;
        public readonly float DeltaTime;

        public TimeData(double elapsedTime, float deltaTime)
        {
            ElapsedTime = elapsedTime;
            DeltaTime = deltaTime;
        }
    }

    interface IRefInit
    {
        void Init(Store store, int index);
    }

    /// <summary>Read access to a component in place.</summary>
    public partial struct RefRO<T> : IRefInit where T : struct, IComponentData
    {
        Store<T> store;
        int index;

        void IRefInit.Init(Store s, int i) { store = (Store<T>)s; index = i; }

        public ref readonly T ValueRO => ref store.values[index];
    }

    /// <summary>Read and write access to a component in place.</summary>
    public partial struct RefRW<T> : IRefInit where T : struct, IComponentData
    {
        Store<T> store;
        int index;

        void IRefInit.Init(Store s, int i) { store = (Store<T>)s; index = i; }

        internal RefRW(Store<T> store, int index) { this.store = store; this.index = index; }

        public ref readonly T ValueRO => ref store.values[index];
        public ref T ValueRW => ref store.values[index];
    }

    /// <summary>A UnityEngine object held by an unmanaged component.</summary>
    public partial struct UnityObjectRef<T> where T : UnityEngine.Object
    {
        public T Value;
    }

    /// <summary>The type registry that Unity's code generation gives each assembly; nothing reads it here.</summary>
    public partial class TypeRegistry
    {
    }
}
