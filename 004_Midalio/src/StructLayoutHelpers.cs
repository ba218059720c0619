/*
 * Defines two explicitly laid-out ECS components: an empty tag and a bone index.
 */
using System.Runtime.InteropServices;
using Unity.Entities;

namespace Midalio
{
[StructLayout (LayoutKind.Explicit)]
public struct GPUAnimationEngineTag: IComponentData {}

[StructLayout(LayoutKind.Explicit)]
public struct GPUAttachmentBoneIndexMPComponent: IComponentData
{
	/// <summary>
	/// Offset zero makes the component exactly one four-byte int.
	/// </summary>
	[FieldOffset(0)] public int boneIndex;
}
}
