/*
 * Describes one vertex as position, normal and tangent float3 values, laid out to match the native
 * IL2CPP struct of the same name. The class and field handles for that struct are resolved when
 * the static constructor runs.
 */
using System.Runtime.InteropServices;
using Unity.Mathematics;

namespace Midalio
{
	[StructLayout(LayoutKind.Explicit)]
	public struct DeformedVertex
	{
		private static readonly nint NativeFieldInfoPtr_position;

		private static readonly nint NativeFieldInfoPtr_normal;

		private static readonly nint NativeFieldInfoPtr_tangent;

		/// <summary>
		/// Offsets of 0, 12 and 24 give a tightly packed 36-byte layout, and any code that reads
		/// this struct straight from native memory depends on it.
		/// </summary>
		[FieldOffset(0)]
		public float3 position;

		[FieldOffset(12)]
		public float3 normal;

		[FieldOffset(24)]
		public float3 tangent;

		static DeformedVertex()
		{
			Il2CppInterop.Runtime.Il2CppClassPointerStore<DeformedVertex>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "DeformedVertex");
			Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppInterop.Runtime.Il2CppClassPointerStore<DeformedVertex>.NativeClassPtr);
			NativeFieldInfoPtr_position = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<DeformedVertex>.NativeClassPtr, "position");
			NativeFieldInfoPtr_normal = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<DeformedVertex>.NativeClassPtr, "normal");
			NativeFieldInfoPtr_tangent = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<DeformedVertex>.NativeClassPtr, "tangent");
		}
	}
}
