/*
 * Applies animated bone data to the ECS world. It builds a cache of bone remap tables for skinned
 * meshes, then schedules jobs that write skinning data, update skinned mesh bounds and copy bone
 * transforms onto bone entities. The system owns the persistent rigToSkinnedMeshRemapTables map,
 * which is shared by the cache, bounds and skinning jobs, and frees every non-null blob in it on
 * destroy. Each helper takes a JobHandle and returns a new one so the calls can be chained. The
 * cache fill runs in two passes: a counting job, completed on the main thread, whose result sizes
 * the array used by the second job.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Transforms;

namespace Midalio
{
//..............................
[UpdateInGroup(typeof(MidalioGraphApplicationSystemGroup))]
public partial struct AnimationApplicationSystem: ISystem
{
	/// <summary>
	/// Matches bone entities that have SkeletonRigMatchingBoneComponent, plus entities with
	/// RigDefinitionComponent and ChildBoneIndexElement. Each alternative is joined as a union.
	/// </summary>
	public EntityQuery boneObjectEntitiesWithParentQuery;
	/// <summary>
	/// Built like the query above, but every alternative excludes SkeletonRigMatchingBoneComponent.
	/// </summary>
	public EntityQuery boneObjectEntitiesNoParentQuery;
	
	/// <summary>
	/// Created with capacity 64 in OnCreate. The system owns both the map and the blob assets
	/// stored in it.
	/// </summary>
	public NativeParallelHashMap<Hash128, BlobAssetReference<BoneRemapTableBlob>> rigToSkinnedMeshRemapTables;
	/// <summary>
	/// A plain field whose address is handed to a job as a raw int pointer. It must stay valid
	/// until that job is completed.
	/// </summary>
	public int newRemapTablesCounter;
	
	//..............................

	public void OnCreate(ref SystemState ss)
	{
		{
			var queryBuilder = new EntityQueryBuilder(Allocator.Temp).WithAllRW<BoneTransform>().WithAll<RigDefinitionComponent, SkeletonRigMatchingBoneComponent, BonePropertyComponent>();
			// AddAdditionalQuery makes the query match entities that fit either description, not
			// only both.
			queryBuilder.AddAdditionalQuery().WithAllRW<BoneTransform>().WithAll<RigDefinitionComponent>().WithAllRW<ChildBoneIndexElement>();
			boneObjectEntitiesWithParentQuery = ss.GetEntityQuery(queryBuilder);
			queryBuilder.Dispose();
		}
		{
			var queryBuilder = new EntityQueryBuilder(Allocator.Temp).WithAllRW<BoneTransform>().WithAll<RigDefinitionComponent, BonePropertyComponent>().WithNone<SkeletonRigMatchingBoneComponent>();
			queryBuilder.AddAdditionalQuery().WithAllRW<BoneTransform>().WithAll<RigDefinitionComponent>().WithAllRW<ChildBoneIndexElement>().WithNone<SkeletonRigMatchingBoneComponent>();
			boneObjectEntitiesNoParentQuery = ss.GetEntityQuery(queryBuilder);
			queryBuilder.Dispose();
		}
		// Starts with capacity 64. The map grows if more remap tables are added.
		rigToSkinnedMeshRemapTables = new (64, Allocator.Persistent);
	}

	//..............................

	public void OnDestroy(ref SystemState ss)
	{
		// The arrays are copied into temporary memory so the blobs can be disposed before the map
		// itself is freed.
		var bl = rigToSkinnedMeshRemapTables.GetKeyValueArrays(Allocator.Temp);
		for (var i = 0; i < bl.Values.Length; ++i)
		{
			// Null references are skipped, so Dispose is only called on real blob assets.
			if (bl.Values[i] == BlobAssetReference<BoneRemapTableBlob>.Null) continue;
			bl.Values[i].Dispose();
		}
		rigToSkinnedMeshRemapTables.Dispose();
	}

	//..............................

	unsafe JobHandle FillRigToSkinBonesRemapTableCache(ref SystemState ss, JobHandle h)
	{
		// Only the with-parent query is used to build the cache.
		var boneObjectEntitiesQuery = boneObjectEntitiesWithParentQuery;
		// Clears any filter left on the shared query so the counting and filling jobs see every
		// matching chunk.
		boneObjectEntitiesQuery.ResetFilter();
		// Reset each time before the counting job runs, so counts from an earlier call are not
		// carried over.
		newRemapTablesCounter = 0;

		var countNewRemapTablesJob = new CountNumberOfNewRemapTablesJob()
		{
			rigToSkinnedMeshRemapTables = rigToSkinnedMeshRemapTables,
			newRemapTablesCounter = (int*)UnsafeUtility.AddressOf(ref newRemapTablesCounter),
			skinnedMeshInfoLookup = SystemAPI.GetComponentLookup<SkinnedMeshInfoComponent>(true),
			rigDefinitionLookup = SystemAPI.GetComponentLookup<RigDefinitionComponent>(true),
		};
		h = countNewRemapTablesJob.ScheduleParallel(boneObjectEntitiesQuery, h);
		// Must block here because the count is read on the main thread to size cacheChunkOffsets.
		// Without it, the array would be built from the reset value 0.
		h.Complete();

		var fillRigToSkinBonesRemapTableCacheJob = new FillRigToSkinBonesRemapTableCacheJob()
		{
			cacheChunkOffsets = new NativeArray<int>(newRemapTablesCounter, Allocator.TempJob),
			rigToSkinnedMeshRemapTables = rigToSkinnedMeshRemapTables,
			skinnedMeshInfoLookup = SystemAPI.GetComponentLookup<SkinnedMeshInfoComponent>(true),
			rigDefinitionLookup = SystemAPI.GetComponentLookup<RigDefinitionComponent>(true),
		};
		// Depends on the completed count, so it sees the same map state the count was taken from.
		h = fillRigToSkinBonesRemapTableCacheJob.ScheduleParallelByRef(boneObjectEntitiesQuery, h);

		return h;
	}
	
	//..............................

	JobHandle UpdateRenderBounds(ref SystemState ss, JobHandle h, ref RuntimeAnimationData rad)
	{
		var updateSkinnedMeshBoundsJob = new UpdateSkinnedMeshBoundsJob()
		{
			rigDefinitionLookup = SystemAPI.GetComponentLookup<RigDefinitionComponent>(true),
			skinnedMeshInfoLookup = SystemAPI.GetComponentLookup<SkinnedMeshInfoComponent>(true),
			rigToSkinnedMeshRemapTables = rigToSkinnedMeshRemapTables,
		};
		// Scheduled without a query, so the job's own entity query is used.
		h = updateSkinnedMeshBoundsJob.ScheduleParallel(h);
		
		var copySkinnedMeshBoundsToChildRenderers = new CopySkinnedMeshBoundsToChildRenderers()
		{
			localToWorldLookup = SystemAPI.GetComponentLookup<LocalToWorldTransform>(true),
			skinnedMeshInfoLookup = SystemAPI.GetComponentLookup<SkinnedMeshInfoComponent>(true),
			worldRenderBoundsLookup = SystemAPI.GetComponentLookup<WorldRenderBounds>(true),
		};
		// Chained on the bounds job's handle, so child renderers get bounds only after they have
		// been recomputed.
		h = copySkinnedMeshBoundsToChildRenderers.ScheduleParallel(h);
		
		return h;
	}
	
	//..............................

	JobHandle PropagateAnimatedBonesToEntitiesTRS(ref SystemState ss, JobHandle h, ref RuntimeAnimationData rad, EntityQuery q, bool recomputeBindPoseMatrices)
	{
		// localToParentLookup is requested writable, unlike the other lookups, because this job
		// writes bone entity transforms.
		var propagateBoneTransformToEntityTRSJob = new PropagateBoneTransformToEntityTRSJob()
		{
			boneOffsets = SystemAPI.GetComponentLookup<BoneOffsetsComponent>(true),
			entityToDataOffsetMap = rad.entityToDataOffsetMap,
			boneTransforms = rad.boneTransforms,
			rigDefLookup = SystemAPI.GetComponentLookup<RigDefinitionComponent>(true),
			skinnedMeshInfoLookup = SystemAPI.GetComponentLookup<SkinnedMeshInfoComponent>(true),
			localToParentLookup = SystemAPI.GetComponentLookup<LocalToParent>(),
			bindPoses = SystemAPI.GetBufferLookup<BindPoseBlob>(true),
			bindPoseComponentLookup = SystemAPI.GetComponentLookup<BindPoseComponent>(true),
			recomputeBindPoseMatrices = recomputeBindPoseMatrices
		};
		// Runs over whichever bone query the caller passes, with or without a parent.
		h = propagateBoneTransformToEntityTRSJob.ScheduleParallel(q, h);
		return h;
	}

	JobHandle ApplySkinning(ref SystemState ss, JobHandle h, ref RuntimeAnimationData rad)
	{
		var applyAnimationToSkinnedMeshJob = new ApplyAnimationToSkinnedMeshJob()
		{
			entityToDataOffsetMap = rad.entityToDataOffsetMap,
			boneTransforms = rad.boneTransforms,
			rigToSkinnedMeshRemapTables = rigToSkinnedMeshRemapTables,
			rigDefinitionLookup = SystemAPI.GetComponentLookup<RigDefinitionComponent>(true),
			cullAnimationsTagLookup = SystemAPI.GetComponentLookup<CullAnimationsTag>(true),
		};
		// Reads rad's bone transforms and the remap cache, so it must be chained after any job
		// that fills them.
		h = applyAnimationToSkinnedMeshJob.ScheduleParallel(h);
		return h;
	}

	//..............................

	[BurstCompile(CompileSynchronously = true)]
	public partial struct ApplyAnimationToSkinnedMeshJob: IJobEntity
	{
		/// <summary>
		/// Every field is marked read-only, which lets the parallel job read shared containers from
		/// many threads at once.
		/// </summary>
		[Unity.Collections.ReadOnly]
	    public ComponentLookup<RigDefinitionComponent> rigDefinitionLookup;
		[Unity.Collections.ReadOnly]
	    public ComponentLookup<CullAnimationsTag> cullAnimationsTagLookup;
		[Unity.Collections.ReadOnly]
	    public NativeList<BoneTransform> boneTransforms;
		[Unity.Collections.ReadOnly]
	    public NativeParallelHashMap<Unity.Entities.Entity, RuntimeAnimationData.AnimatedEntityBoneDataProps> entityToDataOffsetMap;
		[Unity.Collections.ReadOnly]
	    public NativeParallelHashMap<Hash128, BlobAssetReference<BoneRemapTableBlob>> rigToSkinnedMeshRemapTables;
	}
}

//..............................

}
