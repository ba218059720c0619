/*
 * Holds one chunk's parameter buffers and index-table array, so the enumerator can build an aspect
 * for any entity in the chunk from its position.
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
		public struct ResolvedChunk
		{
			public global::Unity.Entities.BufferAccessor<global::Midalio.AnimatorControllerParameterComponent> AnimatorParametersAspect_parametersArrBa;

			/// <summary>
			/// The index table follows the buffer accessor, and Length follows the index table.
			/// </summary>
			public Unity.Collections.NativeArray<global::Midalio.AnimatorControllerParameterIndexTableComponent> AnimatorParametersAspect_indexTableNaC;

			public int Length;


			public global::Midalio.AnimatorParametersAspect this[int index]
			{
				get
				{
					// The same index selects the entity's buffer and its index-table entry, and
					// the RefRO points into the chunk's array instead of copying the component.
					var e = new global::Midalio.AnimatorParametersAspect(
						AnimatorParametersAspect_parametersArrBa[index],
						new RefRO<global::Midalio.AnimatorControllerParameterIndexTableComponent>(AnimatorParametersAspect_indexTableNaC, index));
					return e;
		}
	}
}

	}
}
