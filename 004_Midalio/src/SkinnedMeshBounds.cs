/*
 * Holds one axis-aligned bounding box (AABB) as entity component data.
 */
using Unity.Entities;
using Unity.Mathematics;

namespace Midalio
{
	public struct SkinnedMeshBounds : IComponentData
{
	public AABB value;
}
}
