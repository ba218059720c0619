/*
 * Ties a rig definition to an offset into the animated bones and a range of animations to process,
 * in 16 bytes.
 */
using System.Runtime.InteropServices;
using Unity.Mathematics;

namespace Midalio.GPUStructures
{
[StructLayout(LayoutKind.Explicit)]
public struct AnimationJob
{
	[FieldOffset(0)] public int rigDefinitionIndex;
	[FieldOffset(4)] public int animatedBoneIndexOffset;
	[FieldOffset(8)] public int2 animationsToProcessRange;
}
}
