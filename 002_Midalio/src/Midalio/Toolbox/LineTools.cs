/*
 * Gives managed code access to a native class in the Midalio.Toolbox assembly through
 * Il2CppInterop wrappers. Each static constructor first resolves its type's native class pointer,
 * then looks up method handles by metadata token and field handles by name. The nested types look
 * themselves up as children of the LineTools class pointer, so that pointer has to be stored
 * first. CubicBezierCurve copies the native field layout with fixed offsets. The delegate and
 * direct-call classes call native methods through il2cpp_runtime_invoke and turn any reported
 * native exception into a managed one.
 */
using System;
using System.Runtime.InteropServices;
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Injection;
using Il2CppInterop.Runtime.InteropTypes;
using Unity.Mathematics;
using Object = Il2CppSystem.Object;

namespace Midalio.Toolbox;

/// <summary>
/// Abstract, so it cannot be created directly; it is reached only through a subclass or by wrapping
/// an existing native pointer. Its handle fields are filled once by the static constructor below.
/// </summary>
public abstract class LineTools : Object
{
	/// <summary>
	/// Native method handle resolved by token in the static constructor; like the other handle
	/// fields here, it stays zero until that constructor has run.
	/// </summary>
	private static readonly IntPtr NativeMethodInfoPtr_Get2DLineEquationFromTwoPoints_Public_Static_float2_float2_float2_0;

	private static readonly IntPtr NativeMethodInfoPtr_CalculateBoundingCircle_Private_Static_float3_float2_float2_float2_0;

	private static readonly IntPtr NativeMethodInfoPtr_BezierGetAC_Private_Static_float4_float2_float2_float2_Single_0;

	private static readonly IntPtr NativeMethodInfoPtr_ConstructBezierApproximation_Public_Static_Void_byref_float2_byref_float2_byref_float2_byref_CubicBezierCurve_1;

	private static readonly IntPtr NativeMethodInfoPtr_Method_Public_Static_Void_byref_float2_byref_float2_byref_float2_byref_CubicBezierCurve_0;

	static LineTools()
	{
		// Looks the class up by assembly file, namespace and name. Every later lookup in this
		// file, nested types included, starts from this pointer, so it must be set before the
		// token lookups.
		Il2CppClassPointerStore<LineTools>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Toolbox.dll", "Midalio.Toolbox", "LineTools");
		// Runs the native class's static initialization so its statics are ready before any of its
		// methods or fields are used.
		IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<LineTools>.NativeClassPtr);
		// Method handles come from fixed metadata tokens, so they only stay correct while the
		// native assembly's method table matches these numbers.
		NativeMethodInfoPtr_Get2DLineEquationFromTwoPoints_Public_Static_float2_float2_float2_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<LineTools>.NativeClassPtr, 100663354);
		NativeMethodInfoPtr_CalculateBoundingCircle_Private_Static_float3_float2_float2_float2_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<LineTools>.NativeClassPtr, 100663355);
		NativeMethodInfoPtr_BezierGetAC_Private_Static_float4_float2_float2_float2_Single_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<LineTools>.NativeClassPtr, 100663356);
		NativeMethodInfoPtr_ConstructBezierApproximation_Public_Static_Void_byref_float2_byref_float2_byref_float2_byref_CubicBezierCurve_1 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<LineTools>.NativeClassPtr, 100663357);
		NativeMethodInfoPtr_Method_Public_Static_Void_byref_float2_byref_float2_byref_float2_byref_CubicBezierCurve_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<LineTools>.NativeClassPtr, 100663358);
	}

	/// <summary>
	/// Wraps an object that already exists on the native side; no native constructor runs here.
	/// </summary>
	public LineTools(IntPtr pointer)
		: base(pointer)
	{
	}

	/// <summary>
	/// Explicit layout fixes every field at a set offset. Each float2 is two 4-byte floats, or 8
	/// bytes, so the eight fields sit back to back from offset 0 to 56 and the struct spans 64
	/// bytes. Anything that shares this memory with the native struct depends on these offsets
	/// staying as they are.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct CubicBezierCurve
	{
		/// <summary>
		/// Field handles resolved by name in the static constructor; the struct's own data is read
		/// directly through the offset fields below, not through these handles.
		/// </summary>
		private static readonly IntPtr NativeFieldInfoPtr_s;

		private static readonly IntPtr NativeFieldInfoPtr_e;

		private static readonly IntPtr NativeFieldInfoPtr_c1;

		private static readonly IntPtr NativeFieldInfoPtr_c2;

		private static readonly IntPtr NativeFieldInfoPtr_e1;

		private static readonly IntPtr NativeFieldInfoPtr_e2;

		private static readonly IntPtr NativeFieldInfoPtr_a;

		private static readonly IntPtr NativeFieldInfoPtr_c;

		[FieldOffset(0)]
		public float2 s;

		[FieldOffset(8)]
		public float2 e;

		[FieldOffset(16)]
		public float2 c1;

		[FieldOffset(24)]
		public float2 c2;

		[FieldOffset(32)]
		public float2 e1;

		[FieldOffset(40)]
		public float2 e2;

		[FieldOffset(48)]
		public float2 a;

		[FieldOffset(56)]
		public float2 c;

		static CubicBezierCurve()
		{
			// Resolved as a nested type of LineTools, so it uses the parent's class pointer rather
			// than an assembly lookup.
			Il2CppClassPointerStore<CubicBezierCurve>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<LineTools>.NativeClassPtr, "CubicBezierCurve");
			IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<CubicBezierCurve>.NativeClassPtr);
			NativeFieldInfoPtr_s = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CubicBezierCurve>.NativeClassPtr, "s");
			NativeFieldInfoPtr_e = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CubicBezierCurve>.NativeClassPtr, "e");
			NativeFieldInfoPtr_c1 = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CubicBezierCurve>.NativeClassPtr, "c1");
			NativeFieldInfoPtr_c2 = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CubicBezierCurve>.NativeClassPtr, "c2");
			NativeFieldInfoPtr_e1 = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CubicBezierCurve>.NativeClassPtr, "e1");
			NativeFieldInfoPtr_e2 = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CubicBezierCurve>.NativeClassPtr, "e2");
			NativeFieldInfoPtr_a = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CubicBezierCurve>.NativeClassPtr, "a");
			NativeFieldInfoPtr_c = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CubicBezierCurve>.NativeClassPtr, "c");
		}
	}

	/// <summary>
	/// The attribute carries the full native type name. The nested-type lookup in the static
	/// constructor must use the same name after the plus sign, including the $ separator.
	/// </summary>
	[ObfuscatedName("Midalio.Toolbox.LineTools+ConstructBezierApproximation_0000003D$PostfixBurstDelegate")]
	public sealed class ConstructBezierApproximationPostfixBurstDelegate : Il2CppSystem.MulticastDelegate
	{
		private static readonly IntPtr NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;

		private static readonly IntPtr NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_byref_float2_byref_float2_byref_float2_byref_CubicBezierCurve_0;

		private static readonly IntPtr NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_byref_float2_byref_float2_byref_float2_byref_CubicBezierCurve_AsyncCallback_Object_0;

		private static readonly IntPtr NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;

		static ConstructBezierApproximationPostfixBurstDelegate()
		{
			// Unlike the other static constructors here, no class initialization call follows;
			// only the nested type and its four method handles are looked up.
			Il2CppClassPointerStore<ConstructBezierApproximationPostfixBurstDelegate>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<LineTools>.NativeClassPtr, "ConstructBezierApproximation_0000003D$PostfixBurstDelegate");
			NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<ConstructBezierApproximationPostfixBurstDelegate>.NativeClassPtr, 100663359);
			NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_byref_float2_byref_float2_byref_float2_byref_CubicBezierCurve_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<ConstructBezierApproximationPostfixBurstDelegate>.NativeClassPtr, 100663360);
			NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_byref_float2_byref_float2_byref_float2_byref_CubicBezierCurve_AsyncCallback_Object_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<ConstructBezierApproximationPostfixBurstDelegate>.NativeClassPtr, 100663361);
			NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<ConstructBezierApproximationPostfixBurstDelegate>.NativeClassPtr, 100663362);
		}

		/// <summary>
		/// Completes an asynchronous call by invoking the native EndInvoke on this delegate
		/// instance with a single argument slot.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe void EndInvoke(Il2CppSystem.IAsyncResult result)
		{
			// Checks up front that this wrapper points at a native object; the returned pointer is
			// discarded and fetched again for the call itself.
			IL2CPP.Il2CppObjectBaseToPtrNotNull((Il2CppObjectBase)(object)this);
			IntPtr exception = default(IntPtr);
			// One stack slot holds the native pointer of result. Stack memory is enough because
			// the runtime reads the argument during this synchronous call.
			IntPtr* args = stackalloc IntPtr[1];
			*args = IL2CPP.Il2CppObjectBaseToPtr((Il2CppObjectBase)(object)result);
			IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, IL2CPP.Il2CppObjectBaseToPtrNotNull((Il2CppObjectBase)(object)this), (void**)args, ref exception);
			// If the native side threw, exception now holds its pointer and this line rethrows it
			// as a managed exception; when it is zero nothing happens.
			Il2CppException.RaiseExceptionIfNecessary(exception);
		}

		public ConstructBezierApproximationPostfixBurstDelegate(IntPtr pointer)
			: base(pointer)
		{
		}
	}

	/// <summary>
	/// Reaches the native direct-call helper for ConstructBezierApproximation. Its Pointer and
	/// DeferredCompilation statics live on the native side and are read through field handles.
	/// </summary>
	[ObfuscatedName("Midalio.Toolbox.LineTools+ConstructBezierApproximation_0000003D$BurstDirectCall")]
	public abstract class ConstructBezierApproximationBurstDirectCall : Object
	{
		private static readonly IntPtr NativeFieldInfoPtr_Pointer;

		private static readonly IntPtr NativeFieldInfoPtr_DeferredCompilation;

		private static readonly IntPtr NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;

		private static readonly IntPtr NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;

		private static readonly IntPtr NativeMethodInfoPtr_Constructor_Public_Static_Void_0;

		private static readonly IntPtr NativeMethodInfoPtr_Initialize_Public_Static_Void_0;

		private static readonly IntPtr NativeMethodInfoPtr_Invoke_Public_Static_Void_byref_float2_byref_float2_byref_float2_byref_CubicBezierCurve_0;

		static ConstructBezierApproximationBurstDirectCall()
		{
			Il2CppClassPointerStore<ConstructBezierApproximationBurstDirectCall>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<LineTools>.NativeClassPtr, "ConstructBezierApproximation_0000003D$BurstDirectCall");
			IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<ConstructBezierApproximationBurstDirectCall>.NativeClassPtr);
			// Fields are looked up by name and methods by token, and both depend on the nested
			// class pointer resolved just above.
			NativeFieldInfoPtr_Pointer = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<ConstructBezierApproximationBurstDirectCall>.NativeClassPtr, "Pointer");
			NativeFieldInfoPtr_DeferredCompilation = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<ConstructBezierApproximationBurstDirectCall>.NativeClassPtr, "DeferredCompilation");
			NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<ConstructBezierApproximationBurstDirectCall>.NativeClassPtr, 100663363);
			NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<ConstructBezierApproximationBurstDirectCall>.NativeClassPtr, 100663364);
			NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<ConstructBezierApproximationBurstDirectCall>.NativeClassPtr, 100663365);
			NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<ConstructBezierApproximationBurstDirectCall>.NativeClassPtr, 100663366);
			NativeMethodInfoPtr_Invoke_Public_Static_Void_byref_float2_byref_float2_byref_float2_byref_CubicBezierCurve_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<ConstructBezierApproximationBurstDirectCall>.NativeClassPtr, 100663368);
		}

		/// <summary>
		/// Copies the native static field into a local on every read, so the value is never cached
		/// on the managed side.
		/// </summary>
		public static unsafe IntPtr Pointer
		{
			get
			{
				IntPtr result = default(IntPtr);
				// The native call writes the field's value into the address of result, which has
				// to be pointer-sized to match the IntPtr property.
				IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_Pointer, &result);
				return result;
			}
		}

		/// <summary>
		/// Read the same way as Pointer: each access returns a fresh copy of the native static.
		/// </summary>
		public static unsafe IntPtr DeferredCompilation
		{
			get
			{
				IntPtr result = default(IntPtr);
				IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_DeferredCompilation, &result);
				return result;
			}
		}

		/// <summary>
		/// Calls the native static method with no instance and no arguments. The IntPtr comes back
		/// boxed, so the box is unboxed and the pointer value is read from its data.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2423856, XrefRangeEnd = 2423878, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public static unsafe IntPtr GetFunctionPointer()
		{
			IntPtr intPtr = default(IntPtr);
			IntPtr ptr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, IntPtr.Zero, null, ref intPtr);
			// The exception check runs before the unbox, so a native failure surfaces as an
			// exception instead of a read through an invalid box pointer.
			Il2CppException.RaiseExceptionIfNecessary(intPtr);
			return *(IntPtr*)(void*)IL2CPP.il2cpp_object_unbox(ptr);
		}

		/// <summary>
		/// Invokes the native static method Constructor with no instance or arguments; nothing is
		/// returned, and only a reported native exception escapes.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2423878, XrefRangeEnd = 2423888, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public static unsafe void Constructor()
		{
			IntPtr obj = default(IntPtr);
			IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Constructor_Public_Static_Void_0, IntPtr.Zero, null, ref obj);
			Il2CppException.RaiseExceptionIfNecessary(obj);
		}

		public ConstructBezierApproximationBurstDirectCall(IntPtr pointer)
			: base(pointer)
		{
		}

		/// <summary>
		/// Same call pattern as Constructor, this time invoking the native static Initialize
		/// method.
		/// </summary>
		[CallerCount(7)]
		[CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public static unsafe void Initialize()
		{
			IntPtr obj = default(IntPtr);
			IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Public_Static_Void_0, IntPtr.Zero, null, ref obj);
			Il2CppException.RaiseExceptionIfNecessary(obj);
		}
	}
}
