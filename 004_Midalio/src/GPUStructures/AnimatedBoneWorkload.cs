/*
 * Pairs a bone's index within its rig with the index of the animation job it belongs to.
 */
using System.Runtime.InteropServices;

namespace Midalio.GPUStructures
{
/// <summary>
/// Explicit offsets fix each field's byte position rather than letting the runtime choose the
/// layout.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct AnimatedBoneWorkload
{
	[FieldOffset(0)] public int boneIndexInRig;
	[FieldOffset(4)] public int animationJobIndex;
}
}
