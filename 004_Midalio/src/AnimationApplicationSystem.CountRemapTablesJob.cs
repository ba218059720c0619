/*
 * Declares the data for two entity jobs inside the animation application system. One holds chunk
 * access handles for entities that reference an animator and carry Translation and Rotation. The
 * other is a Burst-compiled per-entity job that reads rig definitions and a map of remap tables
 * and shares one atomic counter across its workers.
 */
using UnityEngine.Pool;
using Unity.Entities;
using Unity.Burst;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Transforms;
using static Unity.Mathematics.math;
using Unity.Assertions;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Rendering;
using UnityEngine.Profiling;
using Hash128 = Unity.Entities.Hash128;

namespace Midalio
{
//==============================================================================
public partial struct AnimationApplicationSystem: ISystem
{
//==============================================================================
partial struct PropagateBoneTransformToEntityTRSJob
{
	partial struct InternalCompilerQueryAndHandleData
	{
		public struct TypeHandle
		{
			public EntityTypeHandle __Unity_Entities_Entity_TypeHandle;
			public ComponentTypeHandle<AnimatorEntityRefComponent> __Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle;
			public ComponentTypeHandle<Translation> __Unity_Transforms_Translation_RW_ComponentTypeHandle;
			public ComponentTypeHandle<Rotation> __Unity_Transforms_Rotation_RW_ComponentTypeHandle;
		}
	}

	struct InternalCompiler
	{
	}
}
	
//==============================================================================
[BurstCompile]
partial struct CountNumberOfNewRemapTablesJob: IJobEntity
{
	public ComponentLookup<RigDefinitionComponent> rigDefinitionArr;
	
	/// <summary>
	/// NativeDisableParallelForRestriction lets parallel workers read any entry of the map.
	/// ReadOnly lets other jobs read the map at the same time.
	/// </summary>
	[NativeDisableParallelForRestriction][ReadOnly]
	public NativeParallelHashMap<Hash128, BlobAssetReference<BoneRemapTableBlob>> rigToSkinnedMeshRemapTables;	
	/// <summary>
	/// Wraps a pointer to a single int, so every worker adds to the same count. The caller must
	/// allocate that int and keep it alive until the job completes.
	/// </summary>
	public UnsafeAtomicCounter32 numberOfNewRemapTables;
	public InternalCompilerQueryAndHandleData.TypeHandle __TypeHandle;
}
}
}
