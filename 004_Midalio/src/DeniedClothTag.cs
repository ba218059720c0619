/*
 * Mirrors a native IL2CPP struct that holds a single float time stamp. Its static constructor
 * resolves the native class, runs the class initializer and fetches the field handle.
 */
using System.Runtime.InteropServices;

namespace Midalio
{
	[StructLayout(LayoutKind.Explicit)]
	public struct DeniedClothTag
	{
		private static readonly nint NativeFieldInfoPtr_DeniedTimeStamp;

		/// <summary>
		/// A lone 4-byte float at offset 0, so the whole struct is 4 bytes.
		/// </summary>
		[FieldOffset(0)]
		public float DeniedTimeStamp;

		static DeniedClothTag()
		{
			Il2CppInterop.Runtime.Il2CppClassPointerStore<DeniedClothTag>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "DeniedClothTag");
			Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppInterop.Runtime.Il2CppClassPointerStore<DeniedClothTag>.NativeClassPtr);
			NativeFieldInfoPtr_DeniedTimeStamp = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<DeniedClothTag>.NativeClassPtr, "DeniedTimeStamp");
		}
	}
}
