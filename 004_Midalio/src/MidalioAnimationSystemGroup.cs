/*
 * Exposes the native MidalioAnimationSystemGroup, a Unity Entities system group, to managed code.
 * The parameterless constructor allocates a native object and then runs its native constructor,
 * while the pointer constructor wraps an existing native object. Both depend on the static
 * constructor having already resolved the class and constructor method handles.
 */
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Runtime;
using Unity.Entities;

namespace Midalio;

public class MidalioAnimationSystemGroup : ComponentSystemGroup
{
	private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_0;

	[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2132500, XrefRangeEnd = 2132504, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
	[CallerCount(0)]
	public unsafe MidalioAnimationSystemGroup()
		: this(IL2CPP.il2cpp_object_new(Il2CppClassPointerStore<MidalioAnimationSystemGroup>.NativeClassPtr))
	{
		// A native exception lands here and is rethrown as a managed exception by
		// RaiseExceptionIfNecessary.
		nint exceptionPtr = default;
		nint* argsPtr = null;
		nint resultPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr__ctor_Public_Void_0, IL2CPP.Il2CppObjectBaseToPtrNotNull(this), (void**)argsPtr, ref exceptionPtr);
		Il2CppException.RaiseExceptionIfNecessary(exceptionPtr);
	}

	static MidalioAnimationSystemGroup()
	{
		Il2CppClassPointerStore<MidalioAnimationSystemGroup>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "MidalioAnimationSystemGroup");
		IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<MidalioAnimationSystemGroup>.NativeClassPtr);
		NativeMethodInfoPtr__ctor_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<MidalioAnimationSystemGroup>.NativeClassPtr, 100664037);
	}

	public MidalioAnimationSystemGroup(nint pointer)
		: base(pointer)
	{
	}
}
