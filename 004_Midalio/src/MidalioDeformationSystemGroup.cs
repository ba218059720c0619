/*
 * Declares an ECS system group made usable from IL2CPP through Il2CppInterop class injection, with
 * one constructor for new instances and one for wrapping existing ones.
 */
using Unity.Collections;
using Unity.Entities;
using Il2CppInterop.Runtime.Injection;

#region Internal namespace
namespace Midalio
{
public class MidalioDeformationSystemGroup: ComponentSystemGroup
{
	public override void OnCreate()
	{
	}
	
	public MidalioDeformationSystemGroup(): base(ClassInjector.DerivedConstructorPointer<MidalioDeformationSystemGroup>())
	{
		ClassInjector.DerivedConstructorBody(this);
	}
	
	/// <summary>
	/// Wraps an already existing native object by its pointer.
	/// </summary>
	public MidalioDeformationSystemGroup(System.IntPtr pointer): base(pointer)
	{}
}
}
#endregion
