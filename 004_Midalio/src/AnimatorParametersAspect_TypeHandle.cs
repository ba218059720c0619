/*
 * Keeps the type handles for the aspect's buffer and index table and turns an ArchetypeChunk into
 * a ResolvedChunk for the enumerator. The handles are built once from a SystemState, and Update
 * refreshes them for the current system update before Resolve reads chunks.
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
		public struct TypeHandle
		{
			public global::Unity.Entities.BufferTypeHandle<global::Midalio.AnimatorControllerParameterComponent> AnimatorParametersAspect_parametersArrBAc;

			public global::Unity.Entities.ComponentTypeHandle<global::Midalio.AnimatorControllerParameterIndexTableComponent> AnimatorParametersAspect_indexTableCAc;


			public TypeHandle(ref global::Unity.Entities.SystemState systemState)
			{
				this = new TypeHandle();

				// The buffer handle is writable, matching the ReadWrite requirement, while the
				// index table handle is read-only.
				AnimatorParametersAspect_parametersArrBAc = systemState.GetBufferTypeHandle<AnimatorControllerParameterComponent>(isReadOnly: false);
				AnimatorParametersAspect_indexTableCAc = systemState.GetComponentTypeHandle<AnimatorControllerParameterIndexTableComponent>(isReadOnly: true);
			}

			public void Update(ref SystemState systemState)
			{
				AnimatorParametersAspect_parametersArrBAc.Update(ref systemState);
				AnimatorParametersAspect_indexTableCAc.Update(ref systemState);
			}

			public AnimatorParametersAspect.ResolvedChunk Resolve(ArchetypeChunk chunk)
			{
				var resolved = new AnimatorParametersAspect.ResolvedChunk();
				resolved.AnimatorParametersAspect_parametersArrBa = chunk.GetBufferAccessor(ref AnimatorParametersAspect_parametersArrBAc);
				resolved.AnimatorParametersAspect_indexTableNaC = chunk.GetNativeArray(ref AnimatorParametersAspect_indexTableCAc);
				// Length is the chunk's entity count, and it bounds the enumerator's in-chunk
				// index.
				resolved.Length = chunk.Count;
				return resolved;
			}
	}

}
}
