/*
 * Declares two native method handles for a static extension class; as static readonly fields they
 * start at zero, and only a static constructor can set them.
 */
using System;
using System.Runtime.CompilerServices;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Injection;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Entities;

namespace Midalio.Toolbox;

public static class NativeExtensions
{
	private static readonly IntPtr NativeMethodInfoPtr_SetBitThreadSafe_Public_Static_Void_UnsafeBitArray_Int32_0;

	private static readonly IntPtr NativeMethodInfoPtr_InterlockedMax_Public_Static_Void_ptr_Int32_Int32_0;
}
