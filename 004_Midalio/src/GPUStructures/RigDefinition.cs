/*
 * Identifies a rig by hash and locates its bones by range, its root bone, and its human rotation
 * data by offset, in 32 bytes.
 */
using System.Runtime.InteropServices;
using Unity.Mathematics;

namespace Midalio.GPUStructures
{
[StructLayout(LayoutKind.Explicit)]
public struct RigDefinition
{
	[FieldOffset(0)] public uint4 hash;
	[FieldOffset(16)] public int2 rigBonesRange;
	[FieldOffset(24)] public int rootBoneIndex;
	[FieldOffset(28)] public int humanRotationDataOffset;
}
}
