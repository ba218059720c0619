/*
 * Gives managed code access to a native static math helper class in the Midalio.Toolbox assembly.
 * The static constructor resolves the class pointer, runs native class initialization, then fills
 * eight method handles from metadata tokens. One of those handles belongs to a generic method, so
 * a nested per-type store closes it over a concrete element type before it can be used.
 */
using System;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Injection;
using Il2CppInterop.Runtime.InteropTypes;
using Il2CppInterop.Runtime.InteropTypes.Arrays;
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;

namespace Midalio.Toolbox;

/// <summary>
/// Abstract, so it is used only through its static handles or by wrapping an existing native
/// pointer.
/// </summary>
public abstract class MathUtils : Il2CppSystem.Object
{
	private static readonly IntPtr NativeMethodInfoPtr_ShortestRotation_Public_Static_quaternion_quaternion_quaternion_0;

	private static readonly IntPtr NativeMethodInfoPtr_FromToRotation_Public_Static_quaternion_float3_float3_0;

	private static readonly IntPtr NativeMethodInfoPtr_FromToRotationForNormalizedVectors_Public_Static_quaternion_float3_float3_0;

	/// <summary>
	/// Handle to the open generic method. It cannot be invoked as it is; it is the starting point
	/// for the per-type store below.
	/// </summary>
	private static readonly IntPtr NativeMethodInfoPtr_ShuffleArray_Public_Static_Void_Span_1_T_byref_NativeArray_1_Int32_0;

	private static readonly IntPtr NativeMethodInfoPtr_MakePerpendicularVector_Public_Static_float3_float3_0;

	private static readonly IntPtr NativeMethodInfoPtr_PlaneLineIntersection_Public_Static_Boolean_float3_float3_float4_byref_float3_0;

	private static readonly IntPtr NativeMethodInfoPtr_BuildPlaneFromNormalAndPoint_Public_Static_float4_float3_float3_0;

	private static readonly IntPtr NativeMethodInfoPtr_BuildPlaneFromThreePoints_Public_Static_float4_float3_float3_float3_0;

	static MathUtils()
	{
		Il2CppClassPointerStore<MathUtils>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Toolbox.dll", "Midalio.Toolbox", "MathUtils");
		IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<MathUtils>.NativeClassPtr);
		NativeMethodInfoPtr_ShortestRotation_Public_Static_quaternion_quaternion_quaternion_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<MathUtils>.NativeClassPtr, 100663369);
		NativeMethodInfoPtr_FromToRotation_Public_Static_quaternion_float3_float3_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<MathUtils>.NativeClassPtr, 100663370);
		NativeMethodInfoPtr_FromToRotationForNormalizedVectors_Public_Static_quaternion_float3_float3_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<MathUtils>.NativeClassPtr, 100663371);
		NativeMethodInfoPtr_ShuffleArray_Public_Static_Void_Span_1_T_byref_NativeArray_1_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<MathUtils>.NativeClassPtr, 100663372);
		NativeMethodInfoPtr_MakePerpendicularVector_Public_Static_float3_float3_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<MathUtils>.NativeClassPtr, 100663373);
		NativeMethodInfoPtr_PlaneLineIntersection_Public_Static_Boolean_float3_float3_float4_byref_float3_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<MathUtils>.NativeClassPtr, 100663374);
		NativeMethodInfoPtr_BuildPlaneFromNormalAndPoint_Public_Static_float4_float3_float3_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<MathUtils>.NativeClassPtr, 100663375);
		NativeMethodInfoPtr_BuildPlaneFromThreePoints_Public_Static_float4_float3_float3_float3_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<MathUtils>.NativeClassPtr, 100663376);
	}

	public MathUtils(IntPtr pointer)
		: base(pointer)
	{
	}

	/// <summary>
	/// Each closed type T gets its own static Pointer, so the generic method is instantiated once
	/// per element type and the handle is reused after that.
	/// </summary>
	private sealed class MethodInfoStoreGeneric_ShuffleArray_Public_Static_Void_Span_1_T_byref_NativeArray_1_Int32_0<T>
	{
		/// <summary>
		/// Turns the open method handle into a reflection MethodInfo, closes it with the native
		/// Type built from T's class pointer, and converts the result back into a native method
		/// handle. T therefore needs a registered native class pointer.
		/// </summary>
		internal static IntPtr Pointer = IL2CPP.il2cpp_method_get_from_reflection(IL2CPP.Il2CppObjectBaseToPtrNotNull(new Il2CppSystem.Reflection.MethodInfo(IL2CPP.il2cpp_method_get_object(NativeMethodInfoPtr_ShuffleArray_Public_Static_Void_Span_1_T_byref_NativeArray_1_Int32_0, Il2CppClassPointerStore<MathUtils>.NativeClassPtr)).MakeGenericMethod(new Il2CppReferenceArray<Il2CppSystem.Type>(new Il2CppSystem.Type[1] { Il2CppSystem.Type.internal_from_handle(IL2CPP.il2cpp_class_get_type(Il2CppClassPointerStore<T>.NativeClassPtr)) }))));
	}
}
