/*
 * Pairs position, normal and tangent vectors with three uint fields in the layout of the native
 * IL2CPP vertex struct. The static constructor resolves and initializes the native class, then
 * looks up a handle for each of the six fields.
 */
using System.Runtime.InteropServices;
using Unity.Mathematics;

namespace Midalio
{
	[StructLayout(LayoutKind.Explicit)]
	public struct SourceMeshVertex
	{
		private static readonly nint NativeFieldInfoPtr_position;

		private static readonly nint NativeFieldInfoPtr_normal;

		private static readonly nint NativeFieldInfoPtr_tangent;

		private static readonly nint NativeFieldInfoPtr_boneWeightsOffsetAndCount;

		private static readonly nint NativeFieldInfoPtr_clothBoneWeightsOffsetAndCount;

		private static readonly nint NativeFieldInfoPtr_isClothVertex;

		/// <summary>
		/// The three float3 values fill bytes 0 through 35, so the uint fields follow at 36, 40 and
		/// 44 and the whole record is 48 bytes.
		/// </summary>
		[FieldOffset(0)]
		public float3 position;

		[FieldOffset(12)]
		public float3 normal;

		[FieldOffset(24)]
		public float3 tangent;

		[FieldOffset(36)]
		public uint boneWeightsOffsetAndCount;

		[FieldOffset(40)]
		public uint clothBoneWeightsOffsetAndCount;

		/// <summary>
		/// A uint rather than a bool gives this field a fixed 4 bytes, which leaves no gap between
		/// it and the fields before it.
		/// </summary>
		[FieldOffset(44)]
		public uint isClothVertex;

		static SourceMeshVertex()
		{
			Il2CppInterop.Runtime.Il2CppClassPointerStore<SourceMeshVertex>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "SourceMeshVertex");
			Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppInterop.Runtime.Il2CppClassPointerStore<SourceMeshVertex>.NativeClassPtr);
			// Each lookup passes the class pointer set above, so all six must run after that
			// assignment.
			NativeFieldInfoPtr_position = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<SourceMeshVertex>.NativeClassPtr, "position");
			NativeFieldInfoPtr_normal = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<SourceMeshVertex>.NativeClassPtr, "normal");
			NativeFieldInfoPtr_tangent = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<SourceMeshVertex>.NativeClassPtr, "tangent");
			NativeFieldInfoPtr_boneWeightsOffsetAndCount = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<SourceMeshVertex>.NativeClassPtr, "boneWeightsOffsetAndCount");
			NativeFieldInfoPtr_clothBoneWeightsOffsetAndCount = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<SourceMeshVertex>.NativeClassPtr, "clothBoneWeightsOffsetAndCount");
			NativeFieldInfoPtr_isClothVertex = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<SourceMeshVertex>.NativeClassPtr, "isClothVertex");
		}
	}
}
