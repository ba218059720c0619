/*
 * Builds entity queries for the animator controller system through a query-creator interface.
 */
using Unity.Entities;
using Unity.Collections;
using Unity.Transforms;

namespace Midalio
{
	public interface AnimatorControllerQueryCreator
	{
		public abstract EntityQuery CreateQuery(ref SystemState state);
	}

	public struct PredictedAnimatorControllerQuery: AnimatorControllerQueryCreator
	{
		/// <summary>
		/// Matches entities with layer, parameter and referenced-entity data, and requests write
		/// access to LocalToWorld and the binding data.
		/// </summary>
		public EntityQuery CreateQuery(ref SystemState state)
		{
			return new EntityQueryBuilder(Allocator.Temp)
				.WithAll< AnimatorControllerLayerComponent_Opt, AnimatorControllerParameterComponent_Opt, AnimatorReferencedEntity>()
				.WithAllRW<LocalToWorld, MecanimStateMachineBindingData_Opt>()
				.Build(ref state);
		}
	}

	public struct AnimatorControllerQuery
	{
	}
}
