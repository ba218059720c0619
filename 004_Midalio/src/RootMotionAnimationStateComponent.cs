using Unity.Entities;

namespace Midalio
{
/// <summary>
/// One per entity; keeps root-motion data carried over between updates.
/// </summary>
public struct RootMotionAnimationStateComponent: IComponentData
{
	//	Unique id of root motion animation instance
	public uint uniqueMotionId;
	//	Saved animation root state for next update delta pose calculations
	public BoneTransform animationState;
}
}
