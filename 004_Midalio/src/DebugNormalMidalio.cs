/*
 * Holds three float3 vectors, Position, Normal and Tangent, in the same layout as the native
 * IL2CPP struct. Its static constructor resolves the native class by assembly, namespace and name,
 * initializes it, then fetches one field handle per member.
 */
using System.Runtime.InteropServices;
using Unity.Mathematics;

namespace Midalio
{
	[StructLayout(LayoutKind.Explicit)]
	public struct DebugNormalMidalio
	{
		private static readonly nint NativeFieldInfoPtr_Position;

		private static readonly nint NativeFieldInfoPtr_Normal;

		private static readonly nint NativeFieldInfoPtr_Tangent;

		/// <summary>
		/// Each float3 is three 4-byte floats, so the fields sit at 0, 12 and 24 and the struct
		/// spans 36 bytes with no padding.
		/// </summary>
		[FieldOffset(0)]
		public float3 Position;

		[FieldOffset(12)]
		public float3 Normal;

		[FieldOffset(24)]
		public float3 Tangent;

		static DebugNormalMidalio()
		{
			Il2CppInterop.Runtime.Il2CppClassPointerStore<DebugNormalMidalio>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "DebugNormalMidalio");
			Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppInterop.Runtime.Il2CppClassPointerStore<DebugNormalMidalio>.NativeClassPtr);
			// These lookups pass the class pointer stored above, so they must come after it.
			NativeFieldInfoPtr_Position = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<DebugNormalMidalio>.NativeClassPtr, "Position");
			NativeFieldInfoPtr_Normal = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<DebugNormalMidalio>.NativeClassPtr, "Normal");
			NativeFieldInfoPtr_Tangent = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<DebugNormalMidalio>.NativeClassPtr, "Tangent");
		}
	}
}
