/*
 * Pairs a bone remap index with a 3x4 bind-pose matrix, for 52 bytes in total.
 */
using System.Runtime.InteropServices;
using Unity.Mathematics;

namespace Midalio.GPUStructures
{
[StructLayout(LayoutKind.Explicit)]
public struct SkinnedMeshBoneData
{
	[FieldOffset(0)] public int boneRemapIndex;
	[FieldOffset(4)] public float3x4 bindPose;
}
}
