// Stand-in for Unity.Transforms.LocalTransform: an entity's position, rotation and uniform scale.
using System;
using Unity.Entities;
using Unity.Mathematics;

namespace Unity.Transforms
{
    [Serializable]
    public partial struct LocalTransform : IComponentData
    {
        public float3 Position;
        public float Scale;
        public quaternion Rotation;

        public static LocalTransform FromPosition(float3 position) =>
            new LocalTransform { Position = position, Scale = 1f, Rotation = quaternion.identity };
    }
}
