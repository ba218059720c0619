/*
 * Applies sampled animation poses each frame, after SampleAnimationsSystem. One parallel job
 * writes skin matrices for entities that have an animated skinned mesh. A second job copies bone
 * poses from the shared RuntimeAnimationData bone list into each bone entity's Translation and
 * Rotation. Both jobs are skipped whenever the render status check returns false.
 */
using System.Runtime.CompilerServices;
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Collections;
using Unity.Transforms;

//====================================================================================================================
namespace Midalio
{
[UpdateInGroup(typeof(MidalioAnimationSystemGroup)), UpdateAfter(typeof(SampleAnimationsSystem))]
[BurstCompile]
public partial struct AnimationApplicationSystem: ISystem
{
	public void OnCreate(ref SystemState ss)
	{
		// The system updates only while both component types exist in the world, and GetSingleton
		// below also needs exactly one RuntimeAnimationData.
		ss.RequireForUpdate<AnimatedSkinnedMeshComponent>();
		ss.RequireForUpdate<RuntimeAnimationData>();
	}

	//----------

	public void OnUpdate(ref SystemState ss)
	{
		// When the current render status is false, no job is scheduled, so skin matrices and bone
		// transforms keep their previous values.
		if (!RenderingStatusHelper.GetCurrentEntityRenderStatus())
		{
			return;
		}
		
		var rad = SystemAPI.GetSingleton<RuntimeAnimationData>();
	// Apply animated poses to skinned meshes
		new ApplyAnimationToSkinnedMeshJob()
		{
		}.ScheduleParallel();		
	// Propagate pose bone transforms to bone entities
		new PropagateBoneTransformToEntityTRSJob()
		{
			boneTransforms = rad.BoneTransformData,
			entityToDataOffsetMap = rad.animatedEntityToDataIndexMapRO,
			postTransformMatrixLookup = SystemAPI.GetComponentLookup<PostTransformMatrix>(true)
		}.ScheduleParallel();
	}

	//---------
	
	[BurstCompile]
	[WithAll(typeof(AnimatorEntityRefComponent))]
	[WithOptions(EntityQueryOptions.IgnoreComponentEnabledState)]
	partial struct PropagateBoneTransformToEntityTRSJob: IJobEntity
	{
		[ReadOnly]
		public NativeList<BoneTransform> boneTransforms;

		[ReadOnly]
		public NativeParallelHashMap<Entity, RuntimeAnimationData.AnimatedEntityBoneDataProps> entityToDataOffsetMap;

		[ReadOnly]
		public ComponentLookup<PostTransformMatrix> postTransformMatrixLookup;
		
		//----------

		void Execute(Entity ie, ref AnimatorEntityRefComponent aec, ref Translation t, ref Rotation r)
		{
			// Entities whose AnimatorEntityRefComponent is disabled are visited too. A bone reads
			// its pose at its rig index past its animator's data offset; bones whose animator is
			// missing from the map keep their previous Translation and Rotation.
			bool animationAvailable = entityToDataOffsetMap.TryGetValue(aec.animatorEntity, out var animatedPoseDataProps);
			if (!animationAvailable)
				return;
			// For example, an animator whose data starts at offset 40, with a bone at rig index 3,
			// reads element 43 of the shared list.
			var dataOffset = animatedPoseDataProps.dataOffset + aec.boneIndexInAnimationRig;
			var brt = boneTransforms[dataOffset];
			
			t.Value = brt.localPosition;
			r.Value = brt.localRotation;
		}
	}
	//---------
	
	[BurstCompile]
	[WithAll(typeof(AnimatedSkinnedMeshComponent))]
	partial struct ApplyAnimationToSkinnedMeshJob: IJobEntity
	{
		[BurstCompile]
		void Execute(ref DynamicBuffer<SkinMatrix> skinMatrices, in AnimatedSkinnedMeshComponent asmc)
		{
			ref var cpb = ref asmc.boneOffsetsBlobRef.data;
			ref var skm = ref cpb.rootBonesOffsets;
			// The root bone's local rotation and position form the matrix that every root entry is
			// multiplied against.
			var l2w = new float4x4(asmc.rootBoneLocalRotation, asmc.rootBoneLocalPosition);
			// The loop writes skin matrices 0 through nb-1, so the buffer must hold at least nb
			// elements.
			var nb = skm.Length;
			
			for (int i = 0; i < nb; ++i)
			{
				ref var raps = ref cpb.rootBonesOffsets[i];
				//	Apply bone transform
				var pb = asmc.poseBones[raps.boneOffsetStart];
				// The product is the root transform, then the pose bone's localToParent, then the
				// entry's stored matrix t.
				var m = math.mul(l2w, pb.localToParent);
				m = math.mul(m, raps.t);
				// SkinMatrix keeps only the top three rows, so the bottom row of the 4x4 result is
				// dropped.
				skinMatrices[i] = new SkinMatrix() { value = new float3x4(m.c0.xyz, m.c1.xyz, m.c2.xyz, m.c3.xyz) };
			}
		}
	}
}

//====================================================================================================================

}
