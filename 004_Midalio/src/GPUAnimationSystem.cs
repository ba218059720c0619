/*
 * Holds the state of a partial ECS system built on SystemBase: a compute shader, the graphics
 * buffers bound to it, integer kernel handles, a pooled upload buffer of uint elements, an entity
 * query, and cached shader property IDs.
 */
using Unity.Entities;
using Unity.Collections;
using Unity.Jobs;
using Unity.Transforms;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Burst;
using Unity.Mathematics;
using UnityEngine;

using Il2CppInterop.Runtime;

using Midalio.Toolbox;

namespace Midalio
{
//--------------------------------------------------------------------------------------------------------------------------

#region System

public partial class GPUAnimationSystem: SystemBase
{
	/// <summary>
	/// Every kernel index field below refers to a kernel of this shader, so the shader must be
	/// loaded before those indices mean anything.
	/// </summary>
	ComputeShader animationEngineCS;

	GraphicsBuffer animationClipsGB;
	GraphicsBuffer avatarMasksGB;
	GraphicsBuffer rigDefinitionGB;
	GraphicsBuffer rigHumanAvatarRotationDataGB;
	GraphicsBuffer rigBonesGB;
	GraphicsBuffer skinnedMeshBoneDataGB;

	FrameFencedGPUBufferPool<uint> sparseUploaderPool;

	GraphicsBuffer frameAnimationToProcessGB;
	GraphicsBuffer framePerBoneAnimationWorkloadGB;
	GraphicsBuffer frameRigAnimationJobsGB;
	GraphicsBuffer frameSkinMatrixWorkloadGB;
	GraphicsBuffer animatedBonesGB;
	GraphicsBuffer rigSpaceAnimatedBonesGB;

	int processAnimationKernel;
	int makeRigSpaceBoneTransformsKernel;
	int makeSkinMatricesKernel;
	int copyBufferKernel;
	int copyMeshDataKernel;

	GraphicsBuffer skinnedMeshToRigBoneRemapTables;

	/// <summary>
	/// The query defines which entities the system processes.
	/// </summary>
	EntityQuery gpuAnimatedRigQuery;

	/// <summary>
	/// These IDs are static readonly, so they can be assigned only by a static initializer or
	/// static constructor, and every instance of the system shares them; Unity uses such integer
	/// IDs in place of property-name strings when binding data to shaders.
	/// </summary>
	static readonly int ShaderID_outAnimatedBones;
	static readonly int ShaderID_animatedBoneWorkload;
	static readonly int ShaderID_animationJobs;
	static readonly int ShaderID_animationsToProcess;
	static readonly int ShaderID_rigDefinitions;
	static readonly int ShaderID_rigBones;
	static readonly int ShaderID_animationClips;
	static readonly int ShaderID_boneClipsBuffer;
	static readonly int ShaderID_animationCurvesBuffer;
	static readonly int ShaderID_keyFramesBuffer;
	static readonly int ShaderID_humanRotationDataBuffer;
	static readonly int ShaderID_animatedBonesCount;
	static readonly int ShaderID_boneLocalTransforms;
	static readonly int ShaderID_outBoneTransforms;
	static readonly int ShaderID_avatarMasksBuffer;
	static readonly int ShaderID_skinMatrixWorkloadBuf;
	static readonly int ShaderID_rigSpaceBoneTransformsBuf;
	static readonly int ShaderID_outSkinMatrices;
	static readonly int ShaderID_skinnedMeshBoneData;
	static readonly int ShaderID_totalSkinnedMeshes;
}

#endregion

//--------------------------------------------------------------------------------------------------------------------------

}
