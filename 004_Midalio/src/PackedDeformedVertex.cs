/*
 * Keeps its data as raw unsigned integers, a uint4 plus one extra uint, in the native IL2CPP
 * struct's layout. The native class and both field handles are resolved when the static
 * constructor runs.
 */
using System.Runtime.InteropServices;
using Unity.Mathematics;

namespace Midalio
{
	[StructLayout(LayoutKind.Explicit)]
	public struct PackedDeformedVertex
	{
		private static readonly nint NativeFieldInfoPtr_pack0;

		private static readonly nint NativeFieldInfoPtr_pack1;

		[FieldOffset(0)]
		public uint4 pack0;

		/// <summary>
		/// The uint4 takes 16 bytes, so this uint follows at offset 16 and the struct is 20 bytes,
		/// against 36 for DeformedVertex.
		/// </summary>
		[FieldOffset(16)]
		public uint pack1;

		static PackedDeformedVertex()
		{
			Il2CppInterop.Runtime.Il2CppClassPointerStore<PackedDeformedVertex>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "PackedDeformedVertex");
			Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppInterop.Runtime.Il2CppClassPointerStore<PackedDeformedVertex>.NativeClassPtr);
			NativeFieldInfoPtr_pack0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<PackedDeformedVertex>.NativeClassPtr, "pack0");
			NativeFieldInfoPtr_pack1 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<PackedDeformedVertex>.NativeClassPtr, "pack1");
		}
	}
}
