using Unity.Entities;

namespace Midalio
{
	//	Components that link bones to animator and point to an animator owning them
	public struct AnimatorEntityRefComponent: IComponentData
{
	/// <summary>
	/// Position of this bone within the rig of animatorEntity.
	/// </summary>
	public int boneIndexInAnimationRig;
	public Entity animatorEntity;
}
}
