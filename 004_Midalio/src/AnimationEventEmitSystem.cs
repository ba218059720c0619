/*
 * Each frame, this system compares every entity's current animation buffer with a snapshot from
 * the previous frame, and emits the clip events whose normalized time was crossed in between.
 * OnUpdate schedules the emit job first. Two jobs then run after it: one overwrites the
 * previous-animation buffer with the current animations for the next frame, and the other (only
 * while a RecordComponent singleton exists) appends the emitted events to the recording's list.
 * The previous-animation buffer is the state carried between frames, so the snapshot must follow
 * emission or the comparison would see this frame's values twice.
 */
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Transforms;
using Midalio.WaybackMachine;

namespace Midalio
{
[DisableAutoCreation]
[UpdateBefore(typeof(AnimationProcessSystem))]
[BurstCompile]
public partial struct AnimationEventEmitSystem: ISystem
{
    JobHandle EmitAnimationEvents(ref SystemState ss, JobHandle dependsOn)
    {
        // World delta time in seconds, used to invent a start time for newly started clips and to
        // extend the range of clips that disappeared.
        var dt = ss.WorldUnmanaged.Time.DeltaTime; 
        var emitEventsJob = new EmitAnimationEventsJob()
        {
            deltaTime = dt,
        };
        // Runs in parallel across entities, since each entity writes only its own event buffer.
        return emitEventsJob.ScheduleParallel(dependsOn);
    }
    
    //////////////////////////////////////
    
    JobHandle MakeProcessedAnimationsSnapshot(ref SystemState ss, JobHandle dependsOn)
    {
        var dbgJob = new MakeProcessedAnimationsSnapshotJob();
        return dbgJob.ScheduleParallel(dependsOn);
    }
    
    //////////////////////////////////////
    
    JobHandle CopyEventsForWaybackMachineDuringRecording(ref SystemState ss, JobHandle dependsOn)
    {
        // With no RecordComponent singleton, no job is scheduled and the incoming handle is passed
        // through unchanged.
        if (!SystemAPI.TryGetSingletonRW<RecordComponent>(out var rc))
            return dependsOn;
        
        var copyEvJob = new CopyAnimationEventsToWaybackMachineRecordingJob()
        {
            outEvents = rc.ValueRW.wbData.Value.emittedAnimationEvents
        };
        // Scheduled single-threaded because every matching entity appends to the same NativeList.
        return copyEvJob.Schedule(dependsOn);
    }
    
    //////////////////////////////////////
    
    [BurstCompile]
    partial struct EmitAnimationEventsJob: IJobEntity
    {
        public float deltaTime;
        
        void Execute
        (
            Entity e,
            in DynamicBuffer<AnimationToProcessComponent> atp,
            in DynamicBuffer<PreviousProcessedAnimationComponent> ppa,
            ref DynamicBuffer<AnimationEventComponent> aec
        )
        {
            // Cleared first so the buffer holds only events emitted this frame.
            aec.Clear();
            
            var prevAnimations = ppa.AsNativeArray();
            var currentAnimations = atp.AsNativeArray();
            // Bit i is set when previous slot i is matched by a current animation; unmatched slots
            // are treated as finished below.
            var isFirstAccessMask = 0ul;
            var maxMaskElements = Unity.Collections.LowLevel.Unsafe.UnsafeUtility.SizeOf<ulong>() * 8;
            
            for (var i = 0; i < currentAnimations.Length; ++i)
            {
                var curAnm = currentAnimations[i];
                // Slots without a clip produce no events and mark no previous slot.
                if (curAnm.animation == BlobAssetReference<AnimationClipBlob>.Null) continue;
                
                var curClipTime = curAnm.time;
                var prevAnmPoqIndex = GetPreviousBufferAnimationIndex(curAnm.motionId, i, prevAnimations);
                var prevClipTime = 0.0f;
                
                if (prevAnmPoqIndex >= 0)
                {
                    isFirstAccessMask |= (1ul << prevAnmPoqIndex);
                    prevClipTime = prevAnimations[prevAnmPoqIndex].animationTime;
                }
                else
                {
                    //  This animation was started in this frame. 
                    //  So make imaginary previous time so as to fire an animation start event
                    var animDuration = curAnm.animation.Value.length;
                    // Example: deltaTime 0.02 s and a 2 s clip give 0.01; a current time of 0.01
                    // yields a previous time of 0.0, so an event at 0 falls inside the range.
                    var frameDeltaTime = deltaTime / animDuration;
                    prevClipTime = curClipTime - frameDeltaTime;
                }
                
                // An unchanged time means the clip did not advance, so nothing fires.
                if (prevClipTime == curClipTime) continue;
                
                // For reverse playback the bounds are swapped so the range is ascending, and the
                // flag makes event iteration run backwards.
                var animationDTNegative = prevClipTime > curClipTime;
                if (animationDTNegative)
                {
                    (prevClipTime, curClipTime) = (curClipTime, prevClipTime);
                }
                
                ref var events = ref curAnm.animation.Value.events;
                var looped = curAnm.animation.Value.looped;
                
                if (looped)
                {
                    ProcessEventsForLoopedAnimation(e, ref aec, ref events, prevClipTime, curClipTime, animationDTNegative);
                }
                else
                {
                    // A non-looped clip fires only when the range overlaps (0, 1); for example,
                    // 1.2 to 1.5 is skipped.
                    if (prevClipTime < 1 && curClipTime > 0)
                    ProcessEventsForAnimation(e, ref aec, ref events, prevClipTime, curClipTime, animationDTNegative);
                }
            }
            
            //  Emit events for animations finished this frame
            for (var a = 0; a < prevAnimations.Length; ++a)
            {
                var prevSFfrm = 1ul << a;
                if ((isFirstAccessMask & prevSFfrm) != 0) continue;
                
                var pa = prevAnimations[a];
                if (pa.animation == BlobAssetReference<AnimationClipBlob>.Null) continue;
                ref var events = ref pa.animation.Value.events;
                // Clips that disappeared since the last frame get one more range, from their last
                // time to that time plus raw deltaTime, iterated forwards.
                ProcessEventsForAnimation(e, ref aec, ref events, pa.animationTime, pa.animationTime + deltaTime, false);
            }
        }
        
        //  It's possible that previous and current animation times are beyond from 1.0f (or below from 0.0f)
        //  but it still represents one looped animation. We need to clamp times in [0, 1] on such situations
        void ProcessEventsForLoopedAnimation(Entity e, ref DynamicBuffer<AnimationEventComponent> aec, ref BlobArray<AnimationEventBlob> aes, float prevTime, float curTime, bool negativeAnimationDT)
        {
            // The span length is kept, and a negative start is shifted into [0, 1) by subtracting
            // its floor; e.g. -0.3 becomes 0.7 with span 0.5, so the end is 1.2.
            var adjPrevTime = prevTime;
            var adjCurTime = curTime - prevTime;
            if (adjPrevTime < 0.0f)
            {
                adjPrevTime -= math.floor(adjPrevTime);
            }
            var adjEndTime = adjPrevTime + adjCurTime;
            
            // Each pass handles the part of the range inside one unit interval, moved back into
            // [0, 1]. With 0.7 to 1.2 the passes cover [0.7, 1.0] and then [0, 0.2], and the loop
            // stops when si reaches 2.
            var si = adjPrevTime;
            do
            {
                si = math.floor(si);
                var sf = math.max(si, adjPrevTime);
                var ef = math.min(si + 1.0f, adjEndTime);
                
                // Taking the segment length before frac keeps the end correct when sf is a whole
                // number: 1.0 becomes 0 with end 0.2, not frac(1.2).
                ef -= sf;
                sf = math.frac(sf);
                ef += sf;
                
                ProcessEventsForAnimation(e, ref aec, ref aes, sf, ef, negativeAnimationDT);
                
                si += 1;
            } while(si < adjEndTime);
        }
        
        void ProcessEventsForAnimation(Entity e, ref DynamicBuffer<AnimationEventComponent> outEvents, ref BlobArray<AnimationEventBlob> events, float fStart, float fEnd, bool reverseEventIteration)
        {
            for (var ei = 0; ei < events.Length; ++ei)
            {
                // Visits events from last to first when reverseEventIteration is set.
                var ee = reverseEventIteration ? events.Length - ei - 1 : ei;
                ref var evt = ref events[ee];
                var tt = evt.time;
                // Both bounds are inclusive, so an event exactly on a segment boundary can match
                // in two adjacent segments.
                if (tt >= fStart && tt <= fEnd)
                {
                    var ev = new AnimationEventComponent(ref evt);
                    outEvents.Add(ev);
                }
            }
        }

        /// <summary>
        /// Tries the same buffer index first, then falls back to a linear search where the first
        /// matching motionId wins. Returns -1 when no previous entry has the id.
        /// </summary>
        int GetPreviousBufferAnimationIndex(uint motionId, int animationBufferIndex, NativeArray<PreviousProcessedAnimationComponent> ppa)
        {
            //  Check whether animation exists at the same buffer index as position in animation comp and animation state machine. 
            if (animationBufferIndex < ppa.Length && ppa[animationBufferIndex].motionId == motionId)
            {
                return animationBufferIndex;
            }
            
            for (var i = 0; i < ppa.Length; ++i)
            {
                if (motionId == ppa[i].motionId)
                {
                    return i;
                }
            }
            return -1;
        }
    }
    
    //////////////////////////////////////
    
    [BurstCompile]
    partial struct MakeProcessedAnimationsSnapshotJob: IJobEntity
    {
        void Execute(in DynamicBuffer<AnimationToProcessComponent> atp, ref DynamicBuffer<PreviousProcessedAnimationComponent> ppa)
        {
            // Uninitialized memory is acceptable here because the loop overwrites every slot.
            ppa.Resize(atp.Length, NativeArrayOptions.UninitializedMemory);
            
            for (var i = 0; i < atp.Length; ++i)
            {
                var blendAnm = atp[i];
                var sa = new PreviousProcessedAnimationComponent()
                {
                    animationTime = blendAnm.time,
                    motionId = blendAnm.motionId,
                    animation = blendAnm.animation,
                };
                ppa[i] = sa;
            }
        }
    }
    
    //////////////////////////////////////
    
    [BurstCompile]
    [WithAll(typeof(RecordComponent))]
    partial struct CopyAnimationEventsToWaybackMachineRecordingJob: IJobEntity
    {
        public NativeList<AnimationEventComponent> outEvents;
        
        void Execute([ReadOnly]in DynamicBuffer<AnimationEventComponent> aec)
        {
            // Appends this entity's events from the current frame in buffer order.
            outEvents.AddRange(aec.AsNativeArray());
        }
    }
    
    //////////////////////////////////////
    //  ISystem implementation
    
    [BurstCompile]
    public void OnUpdate(ref SystemState ss)
    {
        // Emission reads the previous snapshot, so both later jobs depend on its handle.
        var eventEmittingJobHandle = EmitAnimationEvents(ref ss, ss.Dependency);
        var makeProcessedAnimSnapshotJH = MakeProcessedAnimationsSnapshot(ref ss, eventEmittingJobHandle);
        
        var cej = CopyEventsForWaybackMachineDuringRecording(ref ss, eventEmittingJobHandle);
        // Both branches are combined so later systems wait for the snapshot and the recording
        // copy.
        ss.Dependency = JobHandle.CombineDependencies(cej, makeProcessedAnimSnapshotJH);
    }
}
}
