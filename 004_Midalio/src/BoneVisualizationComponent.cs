/*
 * Binds a field-less value type to its native IL2CPP class: the static constructor looks up the
 * class by assembly, namespace and name, then runs the native class initializer.
 */
using System.Runtime.InteropServices;

namespace Midalio
{
	[StructLayout(LayoutKind.Explicit)]
	public struct BoneVisualizationComponent
	{
		static BoneVisualizationComponent()
		{
			Il2CppInterop.Runtime.Il2CppClassPointerStore<BoneVisualizationComponent>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "BoneVisualizationComponent");
			Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppInterop.Runtime.Il2CppClassPointerStore<BoneVisualizationComponent>.NativeClassPtr);
		}
	}
}
