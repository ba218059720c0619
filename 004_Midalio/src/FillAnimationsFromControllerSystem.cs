/*
 * Each update, this system rebuilds every matching entity's list of animation clips to sample,
 * from the current state of each of its animator controller layers. OnCreate builds the query, and
 * OnUpdate fetches the blob database singleton, fills the chunk job's handles and runs it on the
 * main thread. For each entity, the job clears the output buffer and walks the layers that have a
 * positive weight. For each such layer it resolves the current state and turns clip time into
 * normalized time. It then expands the state's motion, through nested blend trees, into clip
 * entries, and finally normalizes their weights within the layer and stamps on the layer weight,
 * avatar mask and additive flag. The controllerAnimationsBlob field is shared state: it must be
 * set for a layer before that layer's motion is expanded, because AddAnimationForEntity reads it
 * to map motion indices to clip hashes.
 */
using System;
using Unity.Collections;
using Unity.Entities;
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Mathematics;

namespace Midalio
{
[BurstCompile]
public partial struct FillAnimationsFromControllerSystem: ISystem
{
    /// <summary>
    /// Matches entities that have the fill tag, a writable clip buffer, and read-only parameter and
    /// layer buffers.
    /// </summary>
    EntityQuery fillAnimationsBufferQuery;

    [BurstCompile]
    struct FillAnimationsBufferJob: IJobChunk
    {
        [ReadOnly]
        public BufferTypeHandle<AnimatorControllerLayerComponent> controllerLayersBufferHandle;
        [ReadOnly]
        public BufferTypeHandle<AnimatorControllerParameterComponent> controllerParametersBufferHandle;
        [ReadOnly]
        public ComponentLookup<AnimatorOverrideAnimations> animatorOverrideAnimationLookup;
        [ReadOnly]
        public EntityTypeHandle entityTypeHandle;
        [ReadOnly]
        public NativeParallelMultiHashMap<Hash128, BlobAssetReference<AnimationClipBlob>> animationDatabase;
        [ReadOnly]
        public NativeParallelMultiHashMap<Hash128, BlobAssetReference<AvatarMaskBlob>> avatarMaskDatabase;
        public BufferTypeHandle<AnimationToProcessComponent> animationToProcessBufferHandle;

        /// <summary>
        /// Not set in OnUpdate; AddAnimationsForEntity assigns it per layer, either from the
        /// override component or from the controller.
        /// </summary>
        public BlobAssetReference<ControllerAnimationsBlob> controllerAnimationsBlob;

        //==============================================================
        public void Execute(in ArchetypeChunk batchInChunk, int batchIndex, bool useEnabledMask, in v128 chunkEnabledMask)
        {
            var animationChunkBuffer = batchInChunk.GetBufferAccessor(ref animationToProcessBufferHandle);
            var controllerLayerBuffer = batchInChunk.GetBufferAccessor(ref controllerLayersBufferHandle);
            var controllerParameterBuffer = batchInChunk.GetBufferAccessor(ref controllerParametersBufferHandle);
            var entitiesArr = batchInChunk.GetNativeArray(entityTypeHandle);
            
            for (int i = 0; i < entitiesArr.Length; ++i)
            {
                var entity = entitiesArr[i];
                var animationsToProcessBuffer = animationChunkBuffer[i];
                var layerBufferArr = controllerLayerBuffer[i].AsNativeArray();
                var parameterBufferArr = controllerParameterBuffer[i].AsNativeArray();

                AddAnimationsForEntity(ref animationsToProcessBuffer, layerBufferArr, parameterBufferArr, entity);
            }
        }

        //==============================================================
        void AnimationsPostSetup(
        Span<AnimationToProcessComponent> outAnims,
        ref LayerBlob layer,
        int animationsCount,
        float layerWeight,   
        float normalizedTotalWeight
        )
        {
            if (animationsCount == 0)
                return;

            // Only the first mask stored under the layer's hash is taken, and the success flag is
            // ignored, so the looked-up value is written to every entry either way.
            avatarMaskDatabase.TryGetFirstValue(layer.avatarMask, out var ai, out _);

            // Only the span passed in is touched, so entries from earlier layers keep their
            // already scaled weights.
            for (int i = animationsCount - 1; i >= 0 ; --i)
            {
                ref var a = ref outAnims[i];
                
                // Example: raw weights 0.3 and 0.1 give a total of 0.4 and normalize to 0.75 and
                // 0.25; with a layer weight of 0.5 they become 0.375 and 0.125. A zero total gives
                // every entry weight 0.
                var normalizedWeight = normalizedTotalWeight >  0 ? (a.weight / normalizedTotalWeight) : 0;
                if (normalizedWeight > 1)
                    normalizedWeight = 1;

                a.weight = normalizedWeight * layerWeight;
                a.avatarMask = ai;
                a.additive = layer.additive;
            }
        }

        //==============================================================
        void AddAnimationsForEntity(
        ref DynamicBuffer<AnimationToProcessComponent> outAnimations,
        in NativeArray<AnimatorControllerLayerComponent> layers, in NativeArray<AnimatorControllerParameterComponent> parameters, Entity entity
        )
        {
            // The buffer is rebuilt from scratch every run, so it holds only this frame's clips.
            outAnimations.Clear();

            for (int i = 0; i < layers.Length; ++i)
            {
                var alc = layers[i];
                // Layers with zero or negative weight add no entries at all.
                if (alc.layerWeight <= 0)
                    continue;
                
                ref var cac = ref alc.controller.Value;
                // The layer blob is indexed by the component's position in the buffer, so the
                // buffer order must match the controller's layer array.
                ref var layer = ref cac.layers[i];
                controllerAnimationsBlob = GetControllerAnimationsBlob(entity, animatorOverrideAnimationLookup, cac.animations);

                ref var stateMachine = ref cac.stateMachines[alc.state.stateMachineIndex];
                ref var state = ref stateMachine.states[alc.state.stateIndex];

                // Passing 1 as dstTime means a non-fixed duration comes back as the parameter or
                // state duration unchanged.
                var dur = GetDurationTime(ref state, parameters, 1);
                // Example: a clipTime of 1.5 with a duration of 2 gives 0.75; a duration of zero
                // or less gives 0.
                var normTime = dur > 0 ? alc.clipTime / dur : 0;

                var layerStart = outAnimations.Length;
                var animationsCount = AddMotionForEntity(ref outAnimations, ref state.motion, parameters, 1, normTime);
                // The array is taken after the appends because adding to the buffer can move its
                // storage; the slice covers only the entries this layer added.
                var outLayerAnims = outAnimations.AsNativeArray().AsSpan().Slice(layerStart, animationsCount);

                float totalWeight = 0;
                for (int j = 0; j < animationsCount; ++j)
                    totalWeight += outLayerAnims[j].weight;

                AnimationsPostSetup(outLayerAnims, ref layer, animationsCount, alc.layerWeight, totalWeight);
            } //~ for layers
        }

        //==============================================================
        void AddAnimationForEntity(
        ref DynamicBuffer<AnimationToProcessComponent> outAnimations,
        in MotionBlob m, float weight, float normalizedTime
        )
        {
            // Motion indices refer to the controller's clip hash table, or to the override table
            // when one applies. A hash missing from the database adds nothing, and the returned
            // count shrinks to match.
            var animationHash = controllerAnimationsBlob.Value.animations[m.animationIndex];
            if (!animationDatabase.TryGetFirstValue(animationHash, out var clip, out _))
                return;

            // Example: normalized time 2.3 on a looping clip of length 2 gives 0.3 × 2 = 0.6
            // seconds; a non-looping clip gives 4.6, with no clamp to the length.
            var animTime = clip.Value.isLooping ? normalizedTime % 1.0f : normalizedTime;
            animTime *= clip.Value.length;

            var newMotion = new AnimationToProcessComponent()
            {
                clip = clip,
                clipTime = animTime,
                weight = weight,
            };
            
            outAnimations.Add(newMotion);
        }

        //==============================================================
        void AddMotionsFromBlendtree(
        in NativeList<MotionIndexAndWeight> motionIndicesAndWeights,
        ref DynamicBuffer<AnimationToProcessComponent> outAnimations,
        in NativeArray<AnimatorControllerParameterComponent> parameters,
        ref BlobArray<ChildMotionBlob> motions,
        float weight, float normalizedTime
        )
        {
            foreach (var ind in motionIndicesAndWeights)
            {
                ref var ac = ref motions[ind.motionIndex];
                // Weights multiply down the tree: a parent weight of 0.5 and a child weight of 0.4
                // give 0.2 for every clip under that child.
                AddMotionForEntity(ref outAnimations, ref ac.motion, parameters, weight * ind.weight, normalizedTime);
            }
        }
        
        //==============================================================
        int AddMotionForEntity(
        ref DynamicBuffer<AnimationToProcessComponent> outAnimations,
        ref MotionBlob m, in NativeArray<AnimatorControllerParameterComponent> parameters, float weight, float normalizedTime
        )
        {
            var startIndex = outAnimations.Length;

            // A motion with no blend tree children is a leaf that maps to a single clip.
            if (m.blendTree.motions.Length == 0)
            {
                AddAnimationForEntity(ref outAnimations, m, weight, normalizedTime);
            }
            else
            {
                // The scratch list uses the Temp allocator and is disposed once its children have
                // been expanded.
                var motionIndicesAndWeights = new NativeList<MotionIndexAndWeight>(Allocator.Temp);
                BlendTree.ComputeMotionWeights(ref m.blendTree, parameters, ref motionIndicesAndWeights);
                AddMotionsFromBlendtree(motionIndicesAndWeights, ref outAnimations, parameters, ref m.blendTree.motions, weight, normalizedTime);
                motionIndicesAndWeights.Dispose();
            }

            // The count includes every clip appended by nested blend trees, so the caller can
            // slice exactly this motion's entries.
            return outAnimations.Length - startIndex;
        }
        
        //==============================================================
        float GetDurationTime(ref StateBlob state, in NativeArray<AnimatorControllerParameterComponent> parameters, float dstTime)
        {
            // A negative parameter index means the state's constant duration is used instead of a
            // parameter value.
            var dur = state.durationParameterIndex >= 0 ? parameters[state.durationParameterIndex].value.Float : state.duration;
            // A fixed duration ignores dstTime; otherwise dstTime scales it.
            var res = state.durationIsFixed > 0 ? dur : dstTime * dur;
            return res;
        }
    }

    //==============================================================
    [BurstCompile]
    public void OnCreate(ref SystemState ss)
    {
        fillAnimationsBufferQuery = new EntityQueryBuilder(Allocator.Temp)
            .WithAll<FillAnimationBufferFromControllerTag>()
            .WithAllRW<AnimationToProcessComponent>()
            .WithAll<AnimatorControllerParameterComponent, AnimatorControllerLayerComponent>()
            .Build(ref ss);
    }

    //==============================================================
    [BurstCompile]
    public void OnUpdate(ref SystemState ss)
    {   
        // GetSingleton requires exactly one BlobDatabaseSingleton entity to exist.
        var blobDatabase = SystemAPI.GetSingleton<BlobDatabaseSingleton>();

        var fabjh = new FillAnimationsBufferJob()
        {
            animationDatabase = blobDatabase.animations,
            animationToProcessBufferHandle = SystemAPI.GetBufferTypeHandle<AnimationToProcessComponent>(),
            controllerLayersBufferHandle = SystemAPI.GetBufferTypeHandle<AnimatorControllerLayerComponent>(true),
            controllerParametersBufferHandle = SystemAPI.GetBufferTypeHandle<AnimatorControllerParameterComponent>(true),
            animatorOverrideAnimationLookup = SystemAPI.GetComponentLookup<AnimatorOverrideAnimations>(true),
            avatarMaskDatabase = blobDatabase.avatarMasks,
            entityTypeHandle = SystemAPI.GetEntityTypeHandle(),
        };
        // Run executes the job synchronously on the main thread over the query's chunks.
        fabjh.Run(fillAnimationsBufferQuery);
    }

    //==============================================================
    internal static BlobAssetReference<ControllerAnimationsBlob> GetControllerAnimationsBlob(
	    Entity e, 
	    ComponentLookup<AnimatorOverrideAnimations> animatorOverrideAnimationLookup,
	    BlobAssetReference<ControllerAnimationsBlob> controllerAnimations
	    )
    {
        var ret = controllerAnimations;
        
        // The override table is used only when the entity has the component and its blob is
        // created; otherwise the controller's own table is returned.
        if (animatorOverrideAnimationLookup.TryGetComponent(e, out var oab) && oab.blob.IsCreated)
            ret = oab.blob;

        return ret;
    }
}
}
