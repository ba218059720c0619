/*
 * Packs five int fields into a 20-byte record giving one skinned mesh's first vertex, its vertex
 * count, and start indices into bone-weight, cloth bone-weight and blend-shape data.
 */
using System.Runtime.InteropServices;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Mathematics;
using Unity.Entities;
using Unity.Jobs;
using Unity.Burst;
using static Unity.Mathematics.math;
using quaternion = Unity.Mathematics.quaternion;

#region Internal namespace
namespace Midalio
{
[StructLayout(LayoutKind.Explicit)]
public struct SkinnedMeshDescription
{
	[FieldOffset(0)]
	public int baseVertex;
	/// <summary>
	/// The only count here; every other field is a start index.
	/// </summary>
	[FieldOffset(4)]
	public int vertexCount;
	[FieldOffset(8)]
	public int baseBoneWeightIndex;
	[FieldOffset(12)]
	public int baseClothBoneWeightIndex;
	[FieldOffset(16)]
	public int baseBlendShapeIndex;
}
}
#endregion
