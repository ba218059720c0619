using Unity.Entities;
using Unity.Collections;
using Unity.Jobs;
using Unity.Assertions;
using Unity.Burst;

namespace Midalio
{
public partial struct AnimatorControllerSystem<T> : ISystem 
	where T : struct
{

public EntityQuery animatorControllerQuery;


	public void OnCreate(ref SystemState state)
	{
		state.RequireForUpdate<T>();
		__AssignQueries(ref state);
	}
	
	
//---------------------------------------------------------------------------------------	
	
	public unsafe void OnUpdate(ref SystemState state)
	{
#if !MIDALIO_WITHOUT_ANIMATION_EVENTS
		var carc = new ClearAnimatorControllerEvents();
		carc.Schedule(animatorControllerQuery, state.Dependency).Complete();
#endif
	
		var clearOverrideMapsJob = new ClearOverrideMapsJob();
		var clearOverrideMaps = clearOverrideMapsJob.Schedule(new ClearOverrideMapsJob.Query {query = animatorControllerQuery});

		ref var animationToMecanimMapsDbr = ref BlobDatabaseSingleton.Create<AnimationToMecanimParameterMapBlob>(ref state);
		ref var boneHashDbr = ref BlobDatabaseSingleton.Create<BakedAnimationClipsBindingsBlob>(ref state);
		ref var animationHashDbr = ref BlobDatabaseSingleton.Create<BakedAnimationClipsSamplerDatabaseBlob>(ref state);

		nint errorCounterBufferPtr = 0;
		DynamicBuffer<AnimatorControllerExceptionCounter> ecbRef = default;
		{
			var errorCounterBuffer = SystemAPI.GetSingletonBuffer<AnimatorControllerExceptionCounter>();
			errorCounterBufferPtr = (nint)errorCounterBuffer.GetUnsafePtr();
			ecbRef = ExceptionReporter.MakeExceptionReporter(ref errorCounterBuffer);
		}
	
		__TypeHandle.__Midalio_AnimatorOverrideAnimations_RO_ComponentLookup.Update(ref state);
		__TypeHandle.__Midalio_AnimatorControllerLayerComponent_RW_BufferTypeHandle.Update(ref state);
		__TypeHandle.__Midalio_AnimatorControllerParameterComponent_RW_BufferTypeHandle.Update(ref state);
		__TypeHandle.__Unity_Entities_Entity_TypeHandle.Update(ref state);
#if !MIDALIO_WITHOUT_ANIMATION_EVENTS
		__TypeHandle.__Midalio_AnimatorControllerEventComponent_RW_BufferLookup.Update(ref state);
#endif
		var animationParametersJob = new AnimationParametersController
		{
			animationToMecanimMapsDb = animationToMecanimMapsDbr,
			boneHashDB = boneHashDbr,
			animationHashDB = animationHashDbr,
			animatorOverrideAnimationsLookup = __TypeHandle.__Midalio_AnimatorOverrideAnimations_RO_ComponentLookup,
			controllerLayersHandle = __TypeHandle.__Midalio_AnimatorControllerLayerComponent_RW_BufferTypeHandle,
			controllerParametersHandle = __TypeHandle.__Midalio_AnimatorControllerParameterComponent_RW_BufferTypeHandle,
			entityHandle = __TypeHandle.__Unity_Entities_Entity_TypeHandle,
#if !MIDALIO_WITHOUT_ANIMATION_EVENTS
			eventBuffersLookup = __TypeHandle.__Midalio_AnimatorControllerEventComponent_RW_BufferLookup,
#endif
			exceptionsCounterBufferPtr = (int*)errorCounterBufferPtr,
			errorCounterBufferRefId = AnimatorControllerExceptionCounter.ExceptionType.EECB3
		};
	

		var animParametersHandle = animationParametersJob.ScheduleParallel(
			animatorControllerQuery, 
			clearOverrideMaps
		);
		state.Dependency = animParametersHandle;
	}
}
}
