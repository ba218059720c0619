/*
 * Mirrors a native IL2CPP struct that pairs an avatar mask blob reference with an integer offset,
 * and resolves its native class and field handles once when the type is first used.
 */
#pragma warning disable CS0109

using System;
using System.Runtime.InteropServices;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Injection;
using Il2CppInterop.Runtime.Runtime;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine.Bindings;

namespace Midalio;

/// <summary>
/// Explicit layout pins each field to a fixed byte position.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct GPUAvatarMaskPlacementData
{
	[FieldOffset(0)]
	public BlobAssetReference<AvatarMaskBlob> avatarMaskBlob;

	/// <summary>
	/// dataOffset starts 8 bytes in, right after the blob reference.
	/// </summary>
	[FieldOffset(8)]
	public int dataOffset;

	private static readonly nint NativeFieldInfoPtr_avatarMaskBlob;

	private static readonly nint NativeFieldInfoPtr_dataOffset;

	static GPUAvatarMaskPlacementData()
	{
		// The class pointer must be stored first because both field lookups below read it.
		Il2CppClassPointerStore<GPUAvatarMaskPlacementData>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "GPUAvatarMaskPlacementData");
		IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<GPUAvatarMaskPlacementData>.NativeClassPtr);
		NativeFieldInfoPtr_avatarMaskBlob = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<GPUAvatarMaskPlacementData>.NativeClassPtr, "avatarMaskBlob");
		NativeFieldInfoPtr_dataOffset = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<GPUAvatarMaskPlacementData>.NativeClassPtr, "dataOffset");
	}
}
