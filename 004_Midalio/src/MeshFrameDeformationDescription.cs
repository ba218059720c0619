/*
 * Packs eight int fields into a 32-byte record of start indices and counts that locate one mesh's
 * data within larger skin-matrix, blend-weight, vertex and blend-shape arrays.
 */
using System.Runtime.InteropServices;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Mathematics;
using Unity.Jobs;
using Unity.Burst;
using static Unity.Mathematics.math;
using quaternion = Unity.Mathematics.quaternion;

#region Internal namespace
namespace Midalio
{
[StructLayout(LayoutKind.Explicit)]
public struct MeshFrameDeformationDescription
{
	[FieldOffset(0)]
	public int baseSkinMatrixIndex;
	[FieldOffset(4)]
	public int baseBlendShapeWeightIndex;
	[FieldOffset(8)]
	public int baseOutVertexIndex;
	[FieldOffset(12)]
	public int baseInputMeshVertexIndex;
	[FieldOffset(16)]
	public int baseInputMeshBlendShapeIndex;
	/// <summary>
	/// The two counts are the only non-base fields; every other field is a starting index.
	/// </summary>
	[FieldOffset(20)]
	public int meshVerticesCount;
	[FieldOffset(24)]
	public int meshBlendShapesCount;
	/// <summary>
	/// Placed last at offset 28, so the ints sit four bytes apart with no gaps.
	/// </summary>
	[FieldOffset(28)]
	public int baseClothSkinMatrixIndex;
}
}
#endregion
