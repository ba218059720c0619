/*
 * Snaps each entity that has a LocalSpaceConstraintToBone onto the world transform of its target
 * bone. OnCreate builds a query for entities with the constraint and RuntimeAnimationData plus at
 * least one of LocalTransform, Translation or Rotation. OnUpdate returns early when that query is
 * empty; otherwise it fills the job's type handles and animation data and schedules the job in
 * parallel over the matching chunks. The system's ordering attributes run it after
 * RigToRigConstraintSystem and before LocalToWorldSystem, so LocalToWorldSystem reads the values
 * written here.
 */
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Mathematics;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Transforms;

namespace Midalio.Runtime
{

[UpdateInGroup(typeof(Unity.Transforms.TransformSystemGroup))]
[UpdateBefore(typeof(Unity.Transforms.LocalToWorldSystem))]
[UpdateAfter(typeof (RigToRigConstraintSystem))]
[WorldSystemFilter(WorldSystemFilterFlags.Default | WorldSystemFilterFlags.Editor)]
public partial struct LocalSpaceConstraintToBoneSystem: ISystem
{
	EntityQuery _Query;

	[BurstCompile]
	public partial struct LocalSpaceConstraintToBoneJob: IJobChunk
	{
		[NativeDisableParallelForRestriction]
		public ComponentTypeHandle<LocalTransform> LocalTransformType;
		
		[NativeDisableParallelForRestriction]
		public ComponentTypeHandle<Translation> TranslationType;

		[NativeDisableParallelForRestriction]
		public ComponentTypeHandle<Rotation> RotationType;
		
		[ReadOnly]
		public ComponentTypeHandle<LocalSpaceConstraintToBone> LocalSpaceConstraintToBoneType;

		[ReadOnly]
		public RuntimeAnimationData RuntimeAnimationData;
		
		//------------------------------------------------------------------------------------------------------------------------
		
		public void Execute(in ArchetypeChunk batch, int batchIndex, bool useEnabledMask, in v128 chunkEnabledMask)
		{
			var ltArr = batch.GetNativeArray(ref LocalTransformType);
			var tArr = batch.GetNativeArray(ref TranslationType);
			var rArr = batch.GetNativeArray(ref RotationType);
			var lbcArr = batch.GetNativeArray(ref LocalSpaceConstraintToBoneType);
	
			// Because the query uses WithAny, a chunk may lack any of these three components;
			// GetNativeArray then returns an empty array, so its length serves as the presence
			// test.
			var hasLT = ltArr.Length > 0;
			var hasT = tArr.Length > 0;
			var hasR = rArr.Length > 0;

			for (var i = 0; i < batch.Count; ++i)
			{
				var lbc = lbcArr[i];
				// An entity with a null target keeps its transforms unchanged.
				if (lbc.constraintTarget == Entity.Null)
					continue;
				var targetTransform = RuntimeAnimationData.GetBoneWorldTransform(lbc.constraintTarget);
				
				if (hasLT)
				{
					var lt = ltArr[i];
 					// The bone's world-space position, rotation and scale are copied unchanged
 					// into the local fields, with no conversion into the parent's space.
 					lt.Position = targetTransform.pos;
 					lt.Rotation = targetTransform.rot;
					lt.Scale = targetTransform.scl;
					ltArr[i] = lt;
				}
				if (hasT)
				{
					var t = tArr[i];
					t.Value = targetTransform.pos;
					tArr[i] = t;
				}
				if (hasR)
				{
					var r = rArr[i];
					r.Value = targetTransform.rot;
					rArr[i] = r;
				}
			}
		}
	}

	//------------------------------------------------------------------------------------------------------------------------

	public void OnCreate(ref SystemState state)
	{
		_Query = new EntityQueryBuilder(Allocator.Temp)
			.WithAll<LocalSpaceConstraintToBone, RuntimeAnimationData>()
			.WithAny<LocalTransform, Translation, Rotation>()
			.Build(ref state);
	}

	//------------------------------------------------------------------------------------------------------------------------

	[BurstCompile]
	public void OnUpdate(ref SystemState state)
	{
		if (_Query.IsEmpty)
			return;

		#pragma warning disable CS0618
		var nj = new LocalSpaceConstraintToBoneJob()
		{
			LocalTransformType = SystemAPI.GetComponentTypeHandle<LocalTransform>(false),
			TranslationType = SystemAPI.GetComponentTypeHandle<Translation>(false),
			RotationType = SystemAPI.GetComponentTypeHandle<Rotation>(false),
			
			LocalSpaceConstraintToBoneType = SystemAPI.GetComponentTypeHandle<LocalSpaceConstraintToBone>(true),
			
			RuntimeAnimationData = RuntimeAnimationData.InitFromEntity(_Query, ref state, 0),
		};
		#pragma warning restore CS0618
		// Chaining onto state.Dependency makes the job wait for earlier writers of these
		// components, and lets later systems wait on this job.
		var jh = nj.ScheduleParallelByRef(_Query, state.Dependency);
		state.Dependency = jh;
	}
}
}
