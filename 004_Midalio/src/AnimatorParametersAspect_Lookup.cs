/*
 * Builds AnimatorParametersAspect values for arbitrary entities through a writable buffer lookup
 * and a read-only component lookup. This gives random access by entity, where the chunk enumerator
 * walks a query instead. The lookups are created once in the constructor and refreshed through
 * Update before use in a later system update.
 */
using Unity.Entities;
using System.Runtime.InteropServices;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Collections;
using Unity.Entities.Internal;
using Midalio;
using Unity.Jobs;
using Unity.Mathematics;


namespace Midalio
{
	public partial struct AnimatorParametersAspect
	{
		[StructLayout(LayoutKind.Sequential)]
		public struct Lookup
		{
			public global::Unity.Entities.BufferLookup<global::Midalio.AnimatorControllerParameterComponent> AnimatorParametersAspect_parametersArrBAc;

			public global::Unity.Entities.ComponentLookup<global::Midalio.AnimatorControllerParameterIndexTableComponent> AnimatorParametersAspect_indexTableCAc;


			public Lookup(ref global::Unity.Entities.SystemState systemState)
			{
				// Assigning a fresh struct first zeroes every field, including any padding.
				this = new Lookup();

				AnimatorParametersAspect_parametersArrBAc = systemState.GetBufferLookup<AnimatorControllerParameterComponent>(isReadOnly: false);
				AnimatorParametersAspect_indexTableCAc = systemState.GetComponentLookup<AnimatorControllerParameterIndexTableComponent>(isReadOnly: true);
			}

			public void Update(ref global::Unity.Entities.SystemState systemState)
			{
				AnimatorParametersAspect_parametersArrBAc.Update(ref systemState);
				AnimatorParametersAspect_indexTableCAc.Update(ref systemState);
			}

			/// <summary>
			/// Unlike CreateAspect, this indexer checks neither that the entity exists nor that it
			/// has the components before building the aspect.
			/// </summary>
			public AnimatorParametersAspect this[global::Unity.Entities.Entity entity] => new AnimatorParametersAspect(AnimatorParametersAspect_parametersArrBAc[entity], AnimatorParametersAspect_indexTableCAc.GetRefRO(entity));
	}

}
}
