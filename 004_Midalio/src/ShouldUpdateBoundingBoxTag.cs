/*
 * Empty tag component; only its presence on an entity carries meaning.
 */
using Unity.Entities;
using Unity.Mathematics;

namespace Midalio
{
	public struct ShouldUpdateBoundingBoxTag: IComponentData{}
}
