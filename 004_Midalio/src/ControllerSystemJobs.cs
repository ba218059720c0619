/*
 * Advances each entity's animator state machine by one frame inside a Burst chunk job and records
 * what happened as events. For each enabled entity, Execute reads the layer buffer and the
 * parameter buffer and fetches the entity's event buffer by lookup. ExecuteSingle then runs
 * ProcessLayer once per layer and writes the layer data back. ProcessLayer searches the current
 * state's outgoing transitions against parameter conditions and exit times, advances the state and
 * transition clocks, and completes a pending transition through EnterTransition. Durations are
 * derived from clip and blend-tree data in the shared controller blob and from the animation
 * database, and every event is timestamped from the time singleton.
 */
using System.Runtime.CompilerServices;
using Unity.Assertions;
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

namespace Midalio
{

//====================================================================================================================
[BurstCompile]
unsafe public struct AnimatorControllerSystemJobs
{

//====================================================================================================================
[BurstCompile]
unsafe public struct StateMachineProcessJob: IJobChunk
{
	/// <summary>
	/// Frame delta in seconds; CalculateStateFrameDeltaSafe converts it to ticks before any state
	/// clock is advanced.
	/// </summary>
	public float													dt;
	/// <summary>
	/// Passed on only to the per-layer process debug logging hook.
	/// </summary>
	public int														frameIndex;
	/// <summary>
	/// Per-entity layer runtime data; ExecuteSingle copies each element out, mutates it by ref and
	/// stores it back.
	/// </summary>
	public BufferTypeHandle<AnimatorControllerLayerComponent>		controllerLayersBufferHandle;
	/// <summary>
	/// Per-entity parameters, read for transition conditions and speed multipliers; ResetTriggers
	/// clears triggers through the aliased array.
	/// </summary>
	public BufferTypeHandle<AnimatorControllerParameterComponent>	controllerParametersBufferHandle;
	[ReadOnly]
	public EntityTypeHandle											entityTypeHandle;
	/// <summary>
	/// Indexed only by the entity currently being processed, so each chunk appends only to the
	/// event buffers of its own entities.
	/// </summary>
	[NativeDisableContainerSafetyRestriction][NativeDisableParallelForRestriction]
	public BufferLookup<AnimatorControllerEventComponent>			controllerEventsBufferLookup;

	/// <summary>
	/// Maps a clip hash to clip blobs; CalculateStateDuration takes the first value stored for a
	/// clip key's hash.
	/// </summary>
	[ReadOnly]
	public NativeParallelMultiHashMap<Hash128, BlobAssetReference<AnimationClipBlob>>	animationDatabase;

	[ReadOnly]
	public ComponentLookup<AnimatorOverrideAnimations>				animatorOverrideAnimationLookup;
	/// <summary>
	/// Shared by all entities: per-layer controller blobs, motions and condition blobs are all
	/// indexed out of this one blob.
	/// </summary>
	[ReadOnly]
	public BlobAssetReference<ControllerAnimationsBlob>				controllerAnimationsBlob;

//====================================================================================================================
	public void Execute(in ArchetypeChunk batchInChunk, int batchIndex, bool useEnabledMask, in v128 chunkEnabledMask)
	{
		// Local copy of the lookup, used to fetch each entity's event buffer.
		var ecbCRefHelper = controllerEventsBufferLookup;
		var entitiesInChunk = batchInChunk.GetNativeArray(entityTypeHandle);
		var sci = batchInChunk.GetBufferAccessor(controllerLayersBufferHandle);
		var parametersBufferAccessor = batchInChunk.GetBufferAccessor(controllerParametersBufferHandle);
		// When useEnabledMask is set, only entities enabled in chunkEnabledMask are visited;
		// otherwise all batchInChunk.Count entities are visited.
		var chunkEnumerator = new ChunkEntityEnumerator(useEnabledMask, chunkEnabledMask, batchInChunk.Count);
		while(chunkEnumerator.NextEntityIndex(out var i))
		{
			var entity = entitiesInChunk[i];
			var controllerLayers = sci[i];
			// AsNativeArray aliases the buffer memory, so trigger resets written into this array
			// land in the entity's parameter buffer.
			var parameters = parametersBufferAccessor[i].AsNativeArray();
			// Every processed entity must have an AnimatorControllerEventComponent buffer for this
			// lookup to succeed.
			var eventsBuffer = ecbCRefHelper[entity];
			ExecuteSingle(ref controllerLayers, ref parameters, ref eventsBuffer, entity);
		}
	} //Execute()
	
//====================================================================================================================
	void ExecuteSingle(ref DynamicBuffer<AnimatorControllerLayerComponent> controllerLayers, ref NativeArray<AnimatorControllerParameterComponent> parameters, ref DynamicBuffer<AnimatorControllerEventComponent> eventsBuffer, Entity entity)
	{
		// Layers are processed in buffer order, so events from layer 0 come before those of later
		// layers in the shared event buffer.
		for (var i = 0; i < controllerLayers.Length; ++i)
		{
			var layerData = controllerLayers[i];
			// The controller blob is selected by the layer's stored controllerLayerIndex, not by
			// the loop index i.
			ref var controllerBlob = ref controllerAnimationsBlob.Value.controllerBlob[layerData.currentStateInfo.controllerLayerIndex];
			// A default BitFieldN is passed as the extra trigger-reset mask, so only each
			// transition's own triggersToResetMask adds to it here.
			ProcessLayer(ref controllerBlob, i, ref parameters, ref layerData, ref eventsBuffer, default);
			// The buffer indexer returns a copy, so the changes made by ProcessLayer only persist
			// through this store.
			controllerLayers[i] = layerData;
			layerData = controllerLayers[i];
			// The logging hook receives both the base layer (element 0) and the layer that was
			// just processed.
			DoProcessDebugLogging(controllerLayers[0], layerData, frameIndex);
		}
		// Event logging runs once per entity, after every layer has appended its events.
		DoEventsDebugLogging(entity, ref eventsBuffer);
	} //ExecuteSingle()

//====================================================================================================================
	void ResetTriggers(NativeArray<AnimatorControllerParameterComponent> parameters, BitFieldN mask)
	{
		// Parameter i is reset only when bit i of the mask is set; the mask is indexed by
		// parameter position.
		for (var i = 0; i < parameters.Length; ++i)
		{
			if (mask.IsSet(i))
			{
				var p = parameters[i];
				// Clears every bit of element 0's boolValue; p is a copy, so it is written back on
				// the next line.
				p[0].boolValue.SetAll(false);
				parameters[i] = p;
			}
		}
	} //ResetTriggers()
	
//====================================================================================================================
	StateRuntimeData InitRuntimeStateData(int stateIndex)
	{
		// A fresh runtime record starts at loop 0, with its start time taken from
		// SystemAPI.Time.ElapsedTime rather than the time singleton's ticks.
		var s = new StateRuntimeData()
		{
			currentStateStartTimeInTicks = SystemAPI.Time.ElapsedTime,
			currentStateIndex = stateIndex,
			currentStateLoopNumber = 0,
		};

		return s;
	} //InitRuntimeStateData()
	
//====================================================================================================================
	void ExitTransition(ref AnimatorControllerLayerComponent layerData, ref DynamicBuffer<AnimatorControllerEventComponent> eventsBuffer)
	{
		// Returns the layer to the state machine's default state. Events are emitted in a fixed
		// order: state exit, behaviour exit/enter, then transition end.
		ref var cal = ref controllerAnimationsBlob.Value;
		ref var controllerBlob = ref cal.controllerBlob[layerData.currentStateInfo.controllerLayerIndex];
		ref var fromStateBlob = ref controllerBlob.stateMachine.states[layerData.currentStateInfo.stateIndex];
		// The exit event carries the current animation index as its source index.
		EmitEvent(ref eventsBuffer, EventType.OnStateExit, layerData.currentStateInfo.currentAnimationIndex);
		// Emits exit behaviours of the current state and enter behaviours of the default state,
		// both read while currentStateInfo still holds the old state.
		EmitStateUpdateEvents(ref eventsBuffer, ref layerData, controllerBlob.stateMachine.defaultState);
		EmitEvent(ref eventsBuffer, EventType.OnTransitionEnd, layerData.transitionInfo.transitionIndex);
		// The animation index is taken from the state being left (fromStateBlob). totalDuration 0
		// makes the next ProcessLayer call recompute the duration and restart the state clock.
		layerData.currentStateInfo = new AnimationStateMachineStateInfo()
		{
			controllerLayerIndex = layerData.currentStateInfo.controllerLayerIndex,
			stateIndex = controllerBlob.stateMachine.defaultState,
			currentAnimationIndex = fromStateBlob.motionStartIndex,
			totalDuration = 0
		};
		// Clearing both records means no transition is pending once the layer is back in the
		// default state.
		layerData.nextStateInfo.Reset();
		layerData.transitionInfo.Reset();
	} //ExitTransition()
	
//====================================================================================================================
	private void EnterTransition(
			ref AnimatorControllerLayerComponent layerData, 
			ref LayerBlob layerBlob, 
			NativeArray<AnimatorControllerParameterComponent> parameters, 
			float transitionChosenTimeInTicks,
			float transitionElapsedTimeInTicks,
			ref DynamicBuffer<AnimatorControllerEventComponent> eventsBuffer,
			BitFieldN triggerResetMask)
	{
		// Shifts the state records: current becomes previous and next becomes current. Next is
		// then cleared so IsValid no longer reports a pending transition.
		layerData.previousStateInfo = layerData.currentStateInfo;
		layerData.currentStateInfo = layerData.nextStateInfo;
		layerData.nextStateInfo.Reset();
		// The duration is read from layerBlob.stateBlobs and evaluated with the current parameter
		// values.
		layerData.currentStateInfo.totalDuration = CalculateStateDuration(ref layerBlob.stateBlobs.Value.states[layerData.currentStateInfo.stateIndex], 
			    ref parameters);
		// A state whose duration evaluates to 0 (a non-State type, or a zero rate) fails this
		// assertion.
		Assert.IsTrue(layerData.currentStateInfo.totalDuration > 0);
		
		// Restarts the entered state's clock and loop counter.
		layerData.currentStateInfo.runtimeStateData = InitRuntimeStateData(layerData.currentStateInfo.stateIndex);
		layerData.runtimeTransitionData.transitionStartTimeInTicks = transitionChosenTimeInTicks;
		// -1 records that no state has interrupted this transition.
		layerData.runtimeTransitionData.interruptingState = -1;
		layerData.runtimeTransitionData.transitionIndex = layerData.transitionInfo.transitionIndex;
		
		EmitEvent(ref eventsBuffer, EventType.OnTransitionBegin, layerData.transitionInfo.transitionIndex);
		
		// Triggers consumed by the chosen transition are cleared first, then any triggers in the
		// caller's mask.
		ResetTriggers(parameters, layerData.transitionInfo.triggersToResetMask);
		ResetTriggers(parameters, triggerResetMask);
		
		// Exit is emitted for the previous state's animation before enter is emitted for the new
		// one.
		EmitEvent(ref eventsBuffer, EventType.OnStateExit, layerData.previousStateInfo.currentAnimationIndex);

		EmitEvent(ref eventsBuffer, EventType.OnStateEnter, layerData.currentStateInfo.currentAnimationIndex);
		
		// EmitStateUpdateEvents treats currentStateInfo as the state being left. Previous is
		// swapped back in temporarily so exit behaviours fire for the old state and enter
		// behaviours for entered, then current is restored.
		var enteredStateInfo = layerData.currentStateInfo;
		layerData.currentStateInfo = layerData.previousStateInfo;
		EmitStateUpdateEvents(ref eventsBuffer, ref layerData, enteredStateInfo.stateIndex);
		layerData.currentStateInfo = enteredStateInfo;
	} //EnterTransition()
	
//====================================================================================================================
	void EmitEvent(ref DynamicBuffer<AnimatorControllerEventComponent> eventsBuffer, EventType et, int srcIndex, int dstIndex = -1, float secondParam = 0)
	{
		// Each event is stamped with the time singleton's current local tick. dstIndex defaults to
		// -1 and secondParam to 0.
		var tsab = SystemAPI.GetSingleton<TimeSingletonAspect>();
		var ce = new AnimatorControllerEventComponent();
		ce.timeTick = tsab.currentLocalTimeInTicks;
		ce.eventType = et;
		ce.srcIndex = srcIndex;
		ce.dstIndex = dstIndex;
		ce.secondParam = secondParam;
			
		// Events are appended in call order, so the order of EmitEvent calls is the order
		// consumers see.
		eventsBuffer.Add(ce);
	} //EmitEvent()
	
//====================================================================================================================
	void EmitStateUpdateEvents(ref DynamicBuffer<AnimatorControllerEventComponent> eventsBuffer, ref AnimatorControllerLayerComponent layerData, int nextStateIndex)
	{
		// Reads the from-state from currentStateInfo.stateIndex; callers must have the state being
		// left in currentStateInfo.
		ref var cal = ref controllerAnimationsBlob.Value;
		ref var controllerBlob = ref cal.controllerBlob[layerData.currentStateInfo.controllerLayerIndex];
		ref var fromStateBlob = ref controllerBlob.stateMachine.states[layerData.currentStateInfo.stateIndex];
		ref var toStateBlob = ref controllerBlob.stateMachine.states[nextStateIndex];
		// A state's behaviours are a contiguous slice: with behavioursStartIndex 4 and
		// numBehaviours 2, behaviours 4 and 5 are checked.
		for (var i = 0; i < fromStateBlob.numBehaviours; ++i)
		{
			var bi = i + (int)fromStateBlob.behavioursStartIndex;
			var beh = controllerBlob.stateMachine.behaviours[bi];
			// Only behaviours flagged exitOnState produce an exit event. The event's src is the
			// behaviour index and its dst is the current animation index.
			if (beh.exitOnState)
				EmitEvent(ref eventsBuffer, EventType.OnStateMachineStateExit, 
					bi, layerData.currentStateInfo.currentAnimationIndex);
		}
		// Enter events are emitted for the target state's behaviours flagged enterOnState, again
		// with the current animation index as dst.
		for (var i = 0; i < toStateBlob.numBehaviours; ++i)
		{
			var bi = i + (int)toStateBlob.behavioursStartIndex;
			var beh = controllerBlob.stateMachine.behaviours[bi];
			if (beh.enterOnState)
				EmitEvent(ref eventsBuffer, EventType.OnStateMachineStateEnter, 
					bi, layerData.currentStateInfo.currentAnimationIndex);
		}
	} //EmitStateUpdateEvents()
	
//====================================================================================================================
	void ProcessLayer(
		ref ControllerBlob controllerBlob, 
		int layerIndex,
		ref NativeArray<AnimatorControllerParameterComponent> parameters, 
		ref AnimatorControllerLayerComponent layerData,
		ref DynamicBuffer<AnimatorControllerEventComponent> eventsBuffer,
		BitFieldN triggerResetMask)
	{
		// All timing in this pass uses the time singleton's local tick count, read once.
		var tsab = SystemAPI.GetSingleton<TimeSingletonAspect>();
		var currentTime = tsab.currentLocalTimeInTicks;
		ref var stateMachine = ref controllerBlob.stateMachine;
		ref var currentState = ref stateMachine.states[layerData.currentStateInfo.stateIndex];
		ref var cal = ref controllerAnimationsBlob.Value;

		// A second handle on the same entity buffer, so events appended through it go to the same
		// list.
		var eventsBufferNext = eventsBuffer;
		Unity.Assertions.Assert.IsFalse(currentState.motionOrStateMachineStartIndex > cal.motions.Length);
		
		// Evaluated every frame, because speed parameters and blend weights can change the current
		// state's duration.
		var totalAnimClipLength = CalculateStateDuration(ref currentState, ref parameters);
		
		// A totalDuration of 0 marks a state just reset by ExitTransition or the terminal-state
		// branch below, so it adopts the computed duration and restarts its clock now.
		if (layerData.currentStateInfo.totalDuration == 0)
		{
			layerData.currentStateInfo.totalDuration = totalAnimClipLength;
			layerData.currentStateInfo.runtimeStateData.currentStateStartTimeInTicks = currentTime;
		}
		
		// A start time of 0 means no transition is in progress, so only then are outgoing
		// transitions searched.
		if (layerData.runtimeTransitionData.transitionStartTimeInTicks == 0)
		{
			var transitionDuration = 0.0f;
			ref var transitions = ref stateMachine.outgoingTransitionsBlobArrays[layerData.currentStateInfo.stateIndex];
			// Transitions are tested in blob order, and the first one that passes wins because of
			// the break below.
			for (var i = 0; i < transitions.Length; ++i)
			{
				var t = transitions[i];
				var tdst = stateMachine.states[t.dstStateIdx];
				// The && short-circuits, so the exit time is only checked when the parameter
				// conditions already pass.
				var canTransit = CheckTransitionEnterConditions(ref t, parameters, triggerResetMask) && CheckTransitionEnterExitTimeCondition(ref t, layerData.currentStateInfo.runtimeStateData, totalAnimClipLength);
				if (canTransit)
				{
					layerData.runtimeTransitionData.transitionStartTimeInTicks = currentTime;
					var a = CalculateTransitionDuration(ref t, totalAnimClipLength);
					var b = CalculateStateDuration(ref tdst, ref parameters);
					// Example: a = 0.25, b = 2 and destinationStateOffset 0.5 give 0.25 + 1.0 =
					// 1.25 plus EPSILON. The EPSILON keeps a zero-length transition positive.
					transitionDuration = a + b * t.destinationStateOffset + math.EPSILON;
					// The destination duration is truncated into a short, so a duration of 2.7 is
					// stored as 2.
					layerData.nextStateInfo = new AnimationStateMachineStateInfo()
					{
						controllerLayerIndex = (byte)layerIndex,
						currentAnimationIndex = tdst.motionOrStateMachineStartIndex,
						stateIndex = (int)t.dstStateIdx,
						totalDuration = (short)b
					};

					layerData.nextStateInfo.runtimeStateData = InitRuntimeStateData(layerData.nextStateInfo.stateIndex);
					
					// The src index is the destination state index and the dst index is the
					// current animation index.
					EmitEvent(ref eventsBufferNext, EventType.OnStateMachineTransitionBegin, (int)t.dstStateIdx, layerData.currentStateInfo.currentAnimationIndex);

					// concreteDurationFromStateMachine is 0 for exit transitions and -1 otherwise.
					// Both concrete duration fields start equal.
					layerData.transitionInfo = new AnimationTransitionInfo()
					{
						interruptionCounter = 0,
						transitionIndex = i,
						concreteTransitionDuration = transitionDuration,
						concreteInterruptedTransitionDuration = transitionDuration,
						concreteDurationFromStateMachine = t.isExit != 0 ? 0 : -1,
						transitionStateStartTime = currentTime,
						transitionType = TransitionType.Normal,
						triggersToResetMask = t.triggersToResetMask
					};
					
					break;
				}
			}
		}
		
		// The frame advance in ticks, sized using the current state's totalDuration.
		var stateFrameDelta = CalculateStateFrameDeltaSafe(layerData.currentStateInfo.totalDuration, dt);
		// Moves the current state's start time forward by one frame delta. The no-transition
		// branch below adds the same delta a second time.
		layerData.currentStateInfo.runtimeStateData.currentStateStartTimeInTicks += stateFrameDelta;
		
		var transitionTime = layerData.runtimeTransitionData.transitionStartTimeInTicks;
		// With no transition running, the start time is 0, so elapsed equals currentTime.
		var transitionElapsedTime = currentTime - transitionTime;

		// A valid nextStateInfo means a transition was chosen this frame or earlier and is still
		// pending.
		if (layerData.nextStateInfo.IsValid())
		{
			// The transition only progresses while the state clock reports positive elapsed time.
			var canExitTransition = CheckTransitionExitConditions(layerData.currentStateInfo.runtimeStateData);
			if (canExitTransition)
			{
				// The transition start is shifted by the same frame delta, and elapsed time is
				// then measured against the shifted start.
				layerData.runtimeTransitionData.transitionStartTimeInTicks += stateFrameDelta;
				transitionElapsedTime = currentTime - layerData.runtimeTransitionData.transitionStartTimeInTicks;
				if (transitionElapsedTime >= layerData.transitionInfo.concreteTransitionDuration)
				{
					// Zeroing the start time reopens the transition search at the top of the next
					// ProcessLayer call.
					layerData.runtimeTransitionData.transitionStartTimeInTicks = 0;
					EnterTransition(ref layerData, ref controllerBlob.layers.Value, parameters, currentTime, transitionElapsedTime, ref eventsBuffer, triggerResetMask);
				}
			}
		}
		else
		{
			// Second advance of the state start time in this branch; the loop check below compares
			// it against currentTime plus one delta.
			layerData.currentStateInfo.runtimeStateData.currentStateStartTimeInTicks += stateFrameDelta;
			if (layerData.currentStateInfo.runtimeStateData.currentStateStartTimeInTicks >= (currentTime + stateFrameDelta))
			{
				var previousLoopNumber = layerData.currentStateInfo.runtimeStateData.currentStateLoopNumber;
				// UpdateLoopData may increase the loop counter. A StateLoop event is emitted only
				// when it does, with the previous loop number as its float parameter.
				layerData.currentStateInfo.UpdateLoopData(currentTime);
				if (previousLoopNumber < layerData.currentStateInfo.runtimeStateData.currentStateLoopNumber)
					EmitEvent(ref eventsBuffer, EventType.StateLoop, layerData.currentStateInfo.stateIndex,
						layerData.currentStateInfo.currentAnimationIndex, (float)previousLoopNumber);
			}

			ref var transitions = ref stateMachine.outgoingTransitionsBlobArrays[layerData.currentStateInfo.stateIndex];
			// A state with no outgoing transitions returns to the default state once it has
			// completed at least one loop.
			var canStateExit = layerData.currentStateInfo.runtimeStateData.currentStateLoopNumber > 0;
			if (transitions.Length == 0 && canStateExit)
			{
				// Begin uses the current state index and End uses the default state index, both
				// with the current animation index as dst.
				EmitEvent(ref eventsBuffer, EventType.OnStateMachineTransitionBegin, layerData.currentStateInfo.stateIndex, layerData.currentStateInfo.currentAnimationIndex);
				EmitEvent(ref eventsBuffer, EventType.OnStateMachineTransitionEnd, stateMachine.defaultState, layerData.currentStateInfo.currentAnimationIndex);

				// totalDuration 0 lets the next call recompute the default state's duration and
				// restart its clock.
				layerData.currentStateInfo = new AnimationStateMachineStateInfo()
				{
					controllerLayerIndex = layerData.currentStateInfo.controllerLayerIndex,
					stateIndex = stateMachine.defaultState,
					currentAnimationIndex = stateMachine.states[stateMachine.defaultState].motionStartIndex,
					totalDuration = 0
				};
			}
		}

		// Normalised time is refreshed only when elapsed time is not negative, that is when
		// currentTime is at or after the transition start.
		if (transitionElapsedTime >= 0.0f)
		{
			layerData.currentStateInfo.UpdateQuantisedNormalizedAnimationTime(currentTime);
		}
	} //ProcessLayer()

//====================================================================================================================
	private float CalculateStateFrameDeltaSafe(float totalStateDurationInTicks, float deltaTimeInSeconds)
	{
		// The divisor is clamped to at least 1 tick, so a zero duration cannot divide by zero.
		var safeStateDurationInTicks = math.max(1.0f, totalStateDurationInTicks);
		var stateFrameDeltaInt = SystemAPI.GetSingleton<TimeSingletonAspect>().GetTimeTicksFromDeltaTime(deltaTimeInSeconds);
		// Example: with a duration of 30.25 ticks and dt converted to 2 ticks, the fraction 0.25
		// gives 2.25. Dividing and multiplying by 30.25 returns 2.25 up to float rounding. With a
		// duration of 0, the fraction is 0 and the result is just the dt ticks.
		var stateFrameDeltaFract = math.frac(totalStateDurationInTicks);
		var stateFrameDelta = (float)stateFrameDeltaInt + stateFrameDeltaFract;
		var ret = stateFrameDelta / safeStateDurationInTicks * safeStateDurationInTicks;
		return ret;
	} //CalculateStateFrameDeltaSafe()

//====================================================================================================================
	float CalculateMotionDuration(ref MotionBlob motionBlob, ref NativeArray<AnimatorControllerParameterComponent> parameters, float motionSpeed)
	{
		ref var cal = ref controllerAnimationsBlob.Value;
		// A default speedParameterHash means the motion has no speed parameter and its speed is
		// used unchanged.
		var speedParameterIsgnore = motionBlob.speedParameterHash == default;
		float invDuration;
		
		var modifiedMotionSpeed = motionSpeed;
		if (!speedParameterIsgnore)
		{
			var p = parameters[motionBlob.speedParameterIdx];
			// The speed parameter's float value multiplies the base speed.
			modifiedMotionSpeed *= p[0].floatValue;
		}
		
		if (cal.motions[motionBlob.motionIndex].type == ControllerBlob.MotionData.Type.Clip)
		{
			ref var clipBlob = ref cal.motions[motionBlob.motionIndex].clip;
			// The rate is speed over clip length in frames. For example, 2 s at 30 fps with speed
			// 1 gives 1/60, which is returned as 60.
			invDuration = 1.0f / (clipBlob.Value.duration * clipBlob.Value.frameRate) * modifiedMotionSpeed;
		}
		else
		{
			ref var bm = ref cal.motions[motionBlob.motionIndex].blendTree;
			ref var bt = ref bm.Value;
			// The temporary list receives the blend-tree motions chosen from the parameters and is
			// disposed before returning.
			var motions = new NativeList<MotionIndexAndWeight>(Allocator.Temp);
			CalculateBlendTreeMotions(motions, ref bt.childMotions, ref parameters);
			invDuration = 1.0f / CalculateBlendTreeMotionDuration(motions, ref bt.childMotions, ref parameters, modifiedMotionSpeed);
			motions.Dispose();
		}
		// A zero rate returns 0 instead of infinity.
		var retDuration = math.@select(1.0f / invDuration, 0, invDuration == 0);
		return retDuration;
	} //CalculateMotionDuration()
	
//====================================================================================================================
	float CalculateBlendTreeMotionDuration(NativeList<MotionIndexAndWeight> chosenMotions, ref BlobArray<ChildMotionBlob> childMotions, ref NativeArray<AnimatorControllerParameterComponent> parameters, float motionSpeed)
	{
		ref var cal = ref controllerAnimationsBlob.Value;
		// Only the first chosen motion is used, so chosenMotions must hold at least one entry.
		var (motionIndex, _) = chosenMotions[0];
		ref var childMotionBlob = ref childMotions[motionIndex];

		// A child motion's own speed parameter multiplies the speed passed in from the parent.
		var speedParameterIsgnore = childMotionBlob.speedParameterHash == default;
		
		var modifiedMotionSpeed = motionSpeed;
		if (!speedParameterIsgnore)
		{
			var p = parameters[childMotionBlob.speedParameterIdx];
			modifiedMotionSpeed *= p[0].floatValue;
		}
		
		var retDuration = 0.0f;
		if (cal.motions[childMotionBlob.motionIndex].type == ControllerBlob.MotionData.Type.Clip)
		{
			ref var clipBlob = ref cal.motions[childMotionBlob.motionIndex].clip;
			// A clip child yields a rate (speed divided by clip duration), not a duration.
			var duration = 1.0f / clipBlob.Value.duration;
			duration *= modifiedMotionSpeed;
			retDuration = duration;
		}
		else
		{
			ref var bm = ref cal.motions[childMotionBlob.motionIndex].blendTree;
			ref var tb = ref bm.Value;
			// Nested blend trees recurse with the same chosen list, invert the child result and
			// scale it by the speed again.
			var duration = 1.0f / CalculateBlendTreeMotionDuration(chosenMotions, ref tb.childMotions, ref parameters, modifiedMotionSpeed);
			duration *= modifiedMotionSpeed;
			retDuration = duration;
		}
		
		return retDuration;
	} //CalculateBlendTreeMotionDuration()
	
//====================================================================================================================
	float CalculateTransitionDuration(ref TransitionBlob transitionBlob, float currentStateDuration)
	{
		// A transition with durationIsFixed set returns its raw duration; otherwise the loop-aware
		// exit time is returned.
		var duration = GetLoopAwareTransitionExitTime(transitionBlob.exitTime, transitionBlob.duration, currentStateDuration);
		var retDuration = transitionBlob.durationIsFixed == 0 ? duration : transitionBlob.duration;
		return retDuration;
	} //CalculateTransitionDuration()
	
//====================================================================================================================
	float CalculateStateDuration(ref StateBlob stateBlob, ref NativeArray<AnimatorControllerParameterComponent> parameters)
	{
		ref var cal = ref controllerAnimationsBlob.Value;

		var retDuration = 0.0f;
		// Only StateBlob.Type.State computes a value; any other type keeps 0, and 0 is returned.
		switch (stateBlob.type)
		{
			case StateBlob.Type.State:
				if (cal.motions[stateBlob.motionOrStateMachineStartIndex].type == ControllerBlob.MotionData.Type.Clip)
				{
					ref var motionBlob = ref cal.motions[stateBlob.motionOrStateMachineStartIndex].clip;
					var motion = motionBlob.Value.animationClipKey;
					// The clip's blob is fetched from the database by the clip key's hash.
					var bk = animationDatabase.GetFirstValueToolbox(motion.hash);
					// Rate is the clip key speed over the clip duration. For example, duration 0.5
					// and speed 2 give 4, which is inverted below to 0.25.
					retDuration = 1.0f / bk.Value.duration;
					retDuration *= motion.speed;
				}
				else
				{
					ref var motionBlob = ref cal.motions[stateBlob.motionOrStateMachineStartIndex].blendTree;
					var motions = new NativeList<MotionIndexAndWeight>(Allocator.Temp);
					ref var bmBlob = ref motionBlob.Value;
					CalculateBlendTreeMotions(motions, ref bmBlob.childMotions, ref parameters);

					// For blend trees, the average duration times the state speed is passed in as
					// the speed factor.
					retDuration = CalculateBlendTreeMotionDuration(motions, ref bmBlob.childMotions, ref parameters,
						motionBlob.Value.averageDurationSeconds * stateBlob.motionSpeed);
					motions.Dispose();
				}
				break;
		}
		// Converts the accumulated rate to a duration, mapping 0 to 0 instead of infinity.
		retDuration = math.@select(1.0f / retDuration, 0.0f, retDuration == 0.0f);
		return retDuration;
	} //CalculateStateDuration()
	
//====================================================================================================================
	internal static float GetLoopAwareTransitionExitTime(float normExitTime, float transitionDuration, float sourceStateLength)
	{
		// Example: exit 0.75, duration 0.25 and length 40 give 10 ticks, 1 loop, total 10.75 and
		// exitTime 430. Since 430 is not below 10, 0.75 is returned.
		var ret = normExitTime;
		
		var transitionDurationInTicks = transitionDuration * sourceStateLength;
		var numLoops = (int)math.ceil(normExitTime);
		var normalizedTransitionTimeTotal = transitionDurationInTicks * numLoops + normExitTime;
		var exitTime = sourceStateLength * normalizedTransitionTimeTotal;
		
		// The loop-adjusted total replaces the plain exit time only when the scaled exit time
		// falls below the transition length in ticks.
		ret = math.select(ret, normalizedTransitionTimeTotal, exitTime < transitionDurationInTicks);
		
		return ret;
	} //GetLoopAwareTransitionExitTime()
	
//====================================================================================================================
	float GetTimeInSecondsShouldBeInTransition(ref TransitionBlob transitionBlob, StateRuntimeData rtd, float totalStateDurationInTicks, float exitTime)
	{
		// Elapsed time is measured from SystemAPI elapsed time against the state's stored start.
		var elapsedStateTimeInTicks = (float)(SystemAPI.Time.ElapsedTime - rtd.currentStateStartTimeInTicks);
		var ret = exitTime - elapsedStateTimeInTicks;
		// The remaining time until the exit point is clamped so it never goes negative.
		ret = math.max(0.0f, ret);
		return ret;
	} //GetTimeInSecondsShouldBeInTransition()
	
//====================================================================================================================
	bool CheckTransitionEnterExitTimeCondition(ref TransitionBlob transitionBlob, StateRuntimeData rtd, float totalStateDurationInTicks)
	{
		// A transition without an exit time passes this check immediately.
		var enterTimeCondition = transitionBlob.hasExitTime != 0;
		if (!enterTimeCondition)
			return true;
		var normalizedEnterTime = GetLoopAwareTransitionExitTime(transitionBlob.exitTime, transitionBlob.duration, totalStateDurationInTicks);
		var timeToBeInTransition = GetTimeInSecondsShouldBeInTransition(ref transitionBlob, rtd, 
			totalStateDurationInTicks, normalizedEnterTime);
		// Passes only once the remaining time has clamped to 0, that is once elapsed time reaches
		// the exit time.
		var retCondition = timeToBeInTransition == 0;
		return retCondition;
	} //CheckTransitionEnterExitTimeCondition()
	
//====================================================================================================================
	bool CheckIntCondition(ref AnimatorControllerParameterComponent currentValue, ref ConditionBlob condition)
	{
		var mode = (TransitionConditionMode)condition.mode;
		var compareValue = condition.intThreshold;
		bool retCondition;
			
		var currentIntValue = currentValue[0].intValue;

		// Int parameters support equality and ordering modes; any other mode fails.
		switch (mode)
		{
			case TransitionConditionMode.Equal: retCondition = currentIntValue == compareValue; break;
			case TransitionConditionMode.NotEqual: retCondition = currentIntValue != compareValue; break;
			case TransitionConditionMode.Greater: retCondition = currentIntValue > compareValue; break;
			case TransitionConditionMode.Less: retCondition = currentIntValue < compareValue; break;
			default: retCondition = false; break;
		}
		return retCondition;
	} //CheckIntCondition()
	
//====================================================================================================================
	bool CheckFloatCondition(ref AnimatorControllerParameterComponent currentValue, ref ConditionBlob condition)
	{
		var mode = (TransitionConditionMode)condition.mode;
		// Float parameters support only Greater and Less; every other mode, including equality,
		// fails.
		return mode switch
		{
			TransitionConditionMode.Greater => currentValue[0].floatValue > condition.floatThreshold,
			TransitionConditionMode.Less => currentValue[0].floatValue < condition.floatThreshold,
			_ => false
		};
	} //CheckFloatCondition()
	
//====================================================================================================================
	bool CheckBoolCondition(ref AnimatorControllerParameterComponent currentValue, ref ConditionBlob condition)
	{
		var mode = (TransitionConditionMode)condition.mode;
		var compareValue = condition.boolThreshold;
		// Trigger modes compare element 1's boolValue; other modes compare element 0's
		// boolValue.Value.
		var curValue = (mode != TransitionConditionMode.TriggerFalse && mode != TransitionConditionMode.TriggerTrue) ? currentValue[0].boolValue.Value : currentValue[1].boolValue;
		var retCondition = curValue == compareValue;
		return retCondition;
	} //CheckBoolCondition()
	
//====================================================================================================================
	void MarkTriggersToReset(ref TransitionBlob transitionBlob, BitFieldN resetTriggerBitmask)
	{
		ref var cal = ref controllerAnimationsBlob.Value;
		// A transition's conditions are the contiguous slice conditionsStartIndex to
		// conditionsStartIndex + numConditions.
		for (var i = (int)transitionBlob.conditionsStartIndex; i < transitionBlob.conditionsStartIndex + transitionBlob.numConditions; ++i)
		{
			var c = cal.conditionBlobs[i];
			var mode = (TransitionConditionMode)c.mode;
			// Only trigger conditions mark their parameter bit in the mask.
			if (mode is TransitionConditionMode.TriggerTrue or TransitionConditionMode.TriggerFalse)
				resetTriggerBitmask.Set(c.parameterIndex, true);
		}
	} //MarkTriggersToReset()
	
//====================================================================================================================
	bool CheckTransitionEnterConditions(ref TransitionBlob transitionBlob, NativeArray<AnimatorControllerParameterComponent> parameters, BitFieldN resetTriggerBitmask)
	{
		// Starts true, so a transition with no conditions passes on conditions alone.
		var retCondition = true;
		ref var cal = ref controllerAnimationsBlob.Value;
		for (var i = (int)transitionBlob.conditionsStartIndex; i < transitionBlob.conditionsStartIndex + transitionBlob.numConditions; ++i)
		{
			var c = cal.conditionBlobs[i];
			var pi = c.parameterIndex;
			var p = parameters[pi];
			// Parameter types other than Int, Float and Bool add no check here.
			switch (p.type)
			{
				case AnimatorControllerParameterType.Int:
					retCondition &= CheckIntCondition(ref p, ref c);
					break;
				case AnimatorControllerParameterType.Float:
					retCondition &= CheckFloatCondition(ref p, ref c);
					break;
				case AnimatorControllerParameterType.Bool:
					retCondition &= CheckBoolCondition(ref p, ref c);
					break;
			}
			
			// A condition whose parameter is already marked for reset blocks the transition, even
			// when its comparison passes.
			retCondition &= !resetTriggerBitmask.IsSet(c.parameterIndex);
		}
		return retCondition;
	} //CheckTransitionEnterConditions()

//====================================================================================================================
	bool CheckTransitionExitConditions(StateRuntimeData rtd)
	{
		// True once SystemAPI elapsed time is past the state's stored start time.
		var retCondition = (SystemAPI.Time.ElapsedTime - rtd.currentStateStartTimeInTicks) > 0;
		return retCondition;
	} //CheckTransitionExitConditions()
	
//====================================================================================================================
	unsafe void ProcessTransitionInterruptions()
	{
	} //ProcessTransitionInterruptions()

//====================================================================================================================
	void DoEventsDebugLogging(Entity e, ref DynamicBuffer<AnimatorControllerEventComponent> ceb)
	{
	} //DoEventsDebugLogging()

//====================================================================================================================
	void DoProcessDebugLogging(AnimatorControllerLayerComponent baseLayerData, AnimatorControllerLayerComponent layerData, int frameIndex)
	{
	} //DoProcessDebugLogging()
} //StateMachineProcessJob
//====================================================================================================================
	
} //AnimatorControllerSystemJobs
//====================================================================================================================

} //end namespace
