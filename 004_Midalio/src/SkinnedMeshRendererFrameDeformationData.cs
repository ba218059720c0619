/*
 * Mirrors a native IL2CPP struct of four int indices and exposes MakeDefault, which calls the
 * native static method of that name and copies its result into managed memory. The static
 * constructor runs before MakeDefault's first use and fills the class, field and method handles
 * that it reads.
 */
using System.Runtime.InteropServices;
using Il2CppInterop.Common.Attributes;

namespace Midalio
{
	[StructLayout(LayoutKind.Explicit)]
	public struct SkinnedMeshRendererFrameDeformationData
	{
		private static readonly nint NativeFieldInfoPtr_clothSkinMatrixIndex;

		private static readonly nint NativeFieldInfoPtr_skinMatrixIndex;

		private static readonly nint NativeFieldInfoPtr_deformedVertexIndex;

		private static readonly nint NativeFieldInfoPtr_blendShapeWeightIndex;

		private static readonly nint NativeMethodInfoPtr_MakeDefault_Public_Static_SkinnedMeshRendererFrameDeformationData_0;

		/// <summary>
		/// Four 4-byte ints at 0, 4, 8 and 12 make a 16-byte struct. MakeDefault reads native
		/// memory with exactly this layout, so these offsets must match the native struct.
		/// </summary>
		[FieldOffset(0)]
		public int clothSkinMatrixIndex;

		[FieldOffset(4)]
		public int skinMatrixIndex;

		[FieldOffset(8)]
		public int deformedVertexIndex;

		[FieldOffset(12)]
		public int blendShapeWeightIndex;

		static SkinnedMeshRendererFrameDeformationData()
		{
			Il2CppInterop.Runtime.Il2CppClassPointerStore<SkinnedMeshRendererFrameDeformationData>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "SkinnedMeshRendererFrameDeformationData");
			Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppInterop.Runtime.Il2CppClassPointerStore<SkinnedMeshRendererFrameDeformationData>.NativeClassPtr);
			NativeFieldInfoPtr_clothSkinMatrixIndex = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<SkinnedMeshRendererFrameDeformationData>.NativeClassPtr, "clothSkinMatrixIndex");
			NativeFieldInfoPtr_skinMatrixIndex = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<SkinnedMeshRendererFrameDeformationData>.NativeClassPtr, "skinMatrixIndex");
			NativeFieldInfoPtr_deformedVertexIndex = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<SkinnedMeshRendererFrameDeformationData>.NativeClassPtr, "deformedVertexIndex");
			NativeFieldInfoPtr_blendShapeWeightIndex = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<SkinnedMeshRendererFrameDeformationData>.NativeClassPtr, "blendShapeWeightIndex");
			// The method is found by metadata token rather than by name, so the token has to stay
			// in step with the native assembly.
			NativeMethodInfoPtr_MakeDefault_Public_Static_SkinnedMeshRendererFrameDeformationData_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<SkinnedMeshRendererFrameDeformationData>.NativeClassPtr, 100664329);
		}

		[CallerCount(0)]
		public unsafe static SkinnedMeshRendererFrameDeformationData MakeDefault()
		{
			nint exc = default(nint);
			nint* intPtr = null;
			// Zero stands for no instance because the method is static, and the null argument
			// pointer fits its empty parameter list; a native exception is written to exc instead
			// of being thrown.
			nint num = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_MakeDefault_Public_Static_SkinnedMeshRendererFrameDeformationData_0, 0, (void**)intPtr, ref exc);
			Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(exc);
			// The native call returns a boxed value. Unboxing yields a pointer to its 16 bytes,
			// and dereferencing copies them into the returned struct.
			return *(SkinnedMeshRendererFrameDeformationData*)(void*)Il2CppInterop.Runtime.IL2CPP.il2cpp_object_unbox(num);
		}
	}
}
