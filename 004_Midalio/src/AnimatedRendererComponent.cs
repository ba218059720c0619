using Unity.Entities;

namespace Midalio
{
	/// <summary>
	/// Ties a rendered mesh to both its animator and skinned mesh.
	/// </summary>
	public struct AnimatedRendererComponent : IComponentData
{
	//	Reference to animator entity
	public Entity animatorEntity;
	//	Reference to skinned mesh entity
	public Entity skinnedMeshEntity;
}
}
