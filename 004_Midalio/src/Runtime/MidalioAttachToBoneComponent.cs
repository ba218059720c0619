/*
 * Two ECS components pair an initial offset with an animator entity and bone index, one holding
 * the offset as a 4x4 matrix, the other as a local transform.
 */
using System.Runtime.InteropServices;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;

namespace Midalio.Runtime
{
[StructLayout(LayoutKind.Explicit)]
public unsafe struct MidalioAttachToBoneComponent : IComponentData
{
	[FieldOffset(0)]public float4x4	InitialOffset;
	/// <summary>
	/// The 64-byte float4x4 fills offsets 0 to 63, so the entity starts right after it.
	/// </summary>
	[FieldOffset(64)]public Entity	AnimatorEntity;
	[FieldOffset(72)]public int		BoneIndex;
}

[StructLayout(LayoutKind.Explicit)]
public unsafe struct LocalSpaceConstraintToBone: IComponentData
{
	[FieldOffset(0)]public LocalTransform	InitialOffset;
	[FieldOffset(32)]public Entity			AnimatorEntity;
	[FieldOffset(40)]public int				BoneIndex;
}
}
