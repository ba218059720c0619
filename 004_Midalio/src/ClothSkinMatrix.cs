/*
 * Mirrors a native IL2CPP struct that holds one float3x4 matrix. The static constructor resolves
 * the native class, runs its initializer and looks up the field handle for Value.
 */
using System.Runtime.InteropServices;
using Unity.Mathematics;

namespace Midalio
{
	[StructLayout(LayoutKind.Explicit)]
	public struct ClothSkinMatrix
	{
		private static readonly nint NativeFieldInfoPtr_Value;

		/// <summary>
		/// A float3x4 is four float3 columns, so it takes 4 × 12 = 48 bytes starting at offset 0.
		/// </summary>
		[FieldOffset(0)]
		public float3x4 Value;

		static ClothSkinMatrix()
		{
			Il2CppInterop.Runtime.Il2CppClassPointerStore<ClothSkinMatrix>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "ClothSkinMatrix");
			Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppInterop.Runtime.Il2CppClassPointerStore<ClothSkinMatrix>.NativeClassPtr);
			NativeFieldInfoPtr_Value = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<ClothSkinMatrix>.NativeClassPtr, "Value");
		}
	}
}
