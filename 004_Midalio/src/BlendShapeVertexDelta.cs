/*
 * Holds one vertex's position, normal and tangent deltas, keyed by an index into the original
 * mesh, in a fixed 40-byte layout.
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
public struct BlendShapeVertexDelta
{
	[FieldOffset(0)]
	public int originalMeshVertexIndex;
	/// <summary>
	/// Each float3 takes 12 bytes, so the fields sit back to back with no padding.
	/// </summary>
	[FieldOffset(4)]
	public float3 positionDelta;
	[FieldOffset(16)]
	public float3 normalDelta;
	[FieldOffset(28)]
	public float3 tangentDelta;
}
}
#endregion
