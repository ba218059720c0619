/*
 * Declares an ECS system with an entity query and a chunk job holding transform and
 * bone-attachment handles, a transform lookup and animation data.
 */
using Unity.Entities;
using Unity.Transforms;

namespace Midalio.Runtime
{
	public partial struct MidalioAttachToBoneSystem: ISystem
	{
		public EntityQuery _Query;

		public partial struct MidalioAttachToBoneJob: IJobChunk
		{
			public ComponentTypeHandle<LocalToWorld> LocalToWorldType;
			public ComponentTypeHandle<MidalioAttachToBoneComponent> MidalioAttachToBoneComponentType;
			/// <summary>
			/// Unlike the chunk type handles, a lookup reads LocalToWorld on any entity by key.
			/// </summary>
			public ComponentLookup<LocalToWorld> LocalToWorldLookup;
			public RuntimeAnimationData RuntimeAnimationData;
		}
	}
}
