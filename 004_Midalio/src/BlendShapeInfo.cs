/*
 * Mirrors the native BlendShapeInfo struct as a managed value holding one hash, and resolves its
 * IL2CPP class and field handles once at type initialization.
 */
using System.Runtime.InteropServices;
using Il2CppInterop.Runtime;

namespace Midalio;

[StructLayout(LayoutKind.Explicit)]
public struct BlendShapeInfo
{
	private static readonly nint NativeFieldInfoPtr_hash;

	/// <summary>
	/// Explicit offset 0 keeps the layout matching native memory.
	/// </summary>
	[FieldOffset(0)]
	public uint hash;

	static BlendShapeInfo()
	{
		Il2CppClassPointerStore<BlendShapeInfo>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "BlendShapeInfo");
		IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<BlendShapeInfo>.NativeClassPtr);
		NativeFieldInfoPtr_hash = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<BlendShapeInfo>.NativeClassPtr, "hash");
	}
}
