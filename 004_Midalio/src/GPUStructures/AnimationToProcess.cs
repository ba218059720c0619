/*
 * Holds one clip address with its weight, time, blend mode, layer weight, layer index and avatar
 * mask offset, in seven 4-byte fields (28 bytes).
 */
using System.Runtime.InteropServices;

namespace Midalio.GPUStructures
{
[StructLayout(LayoutKind.Explicit)]
public struct AnimationToProcess
{
	[FieldOffset(0)] public int animationClipAddress;
	[FieldOffset(4)] public float weight;
	[FieldOffset(8)] public float time;
	[FieldOffset(12)] public int blendMode;
	[FieldOffset(16)] public float layerWeight;
	[FieldOffset(20)] public int layerIndex;
	[FieldOffset(24)] public int avatarMaskDataOffset;
}
}
