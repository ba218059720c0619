/*
 * Packs a position, a float4 rotation and a scale into 40 bytes with no padding.
 */
using System.Runtime.InteropServices;
using Unity.Mathematics;

namespace Midalio.GPUStructures
{
[StructLayout(LayoutKind.Explicit)]
public struct BoneTransform
{
	[FieldOffset(0)] public float3 pos;
	[FieldOffset(12)] public float4 rot;
	[FieldOffset(28)] public float3 scale;
}
}
