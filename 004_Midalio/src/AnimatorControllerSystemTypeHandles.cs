using Unity.Entities;

namespace Midalio
{
	public partial struct AnimatorControllerSystem<T>
	{
		public EntityQuery __query_1866501455_0;
		public TypeHandle __TypeHandle;
		public unsafe struct TypeHandle
		{
			public BufferTypeHandle<AnimatorControllerLayerComponent> __Midalio_AnimatorControllerLayerComponent_RW_BufferTypeHandle;
			public BufferTypeHandle<AnimatorControllerParameterComponent> __Midalio_AnimatorControllerParameterComponent_RW_BufferTypeHandle;
	#if !MIDALIO_WITHOUT_ANIMATION_EVENTS
			public BufferLookup<AnimatorControllerEventComponent> __Midalio_AnimatorControllerEventComponent_RW_BufferLookup;
	#endif
			public ComponentLookup<AnimatorOverrideAnimations> __Midalio_AnimatorOverrideAnimations_RO_ComponentLookup;
			public EntityTypeHandle __Unity_Entities_Entity_TypeHandle;
			
			public void __AssignHandles(ref SystemState state)
			{
				__Midalio_AnimatorControllerLayerComponent_RW_BufferTypeHandle = state.GetBufferTypeHandle<AnimatorControllerLayerComponent>(false);
				__Midalio_AnimatorControllerParameterComponent_RW_BufferTypeHandle = state.GetBufferTypeHandle<AnimatorControllerParameterComponent>(false);
#if !MIDALIO_WITHOUT_ANIMATION_EVENTS
				__Midalio_AnimatorControllerEventComponent_RW_BufferLookup = state.GetBufferLookup<AnimatorControllerEventComponent>(false);
#endif
				__Midalio_AnimatorOverrideAnimations_RO_ComponentLookup = state.GetComponentLookup<AnimatorOverrideAnimations>(true);
				__Unity_Entities_Entity_TypeHandle = state.GetEntityTypeHandle();
			}
		}
	}
}
