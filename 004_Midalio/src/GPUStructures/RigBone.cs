/*
 * Describes one rig bone: its hash, parent index, reference pose and body part.
 */
using System.Runtime.InteropServices;

namespace Midalio.GPUStructures
{
[StructLayout(LayoutKind.Explicit)]
public struct RigBone
{
	[FieldOffset(0)] public uint hash;
	[FieldOffset(4)] public int parentBoneIndex;
	/// <summary>
	/// The 40-byte BoneTransform runs from 8 to 48, so the next field starts right where it ends.
	/// </summary>
	[FieldOffset(8)] public BoneTransform refPose;
	[FieldOffset(48)] public int humanBodyPart;
}
}
