/*
 * Describes one animation clip in a 76-byte layout: a hash, two track sets, flags, a cycle offset
 * and a length.
 */
using System.Runtime.InteropServices;
using Unity.Mathematics;

namespace Midalio.GPUStructures
{
[StructLayout(LayoutKind.Explicit)]
public struct AnimationClip
{
	[FieldOffset(0)] public uint4 hash;
	[FieldOffset(16)] public TrackSet clipTracks;
	/// <summary>
	/// These offsets leave exactly 24 bytes for each TrackSet.
	/// </summary>
	[FieldOffset(40)] public TrackSet additiveReferencePoseTracks;
	[FieldOffset(64)] public uint flags;
	[FieldOffset(68)] public float cycleOffset;
	[FieldOffset(72)] public float length;
}
}
