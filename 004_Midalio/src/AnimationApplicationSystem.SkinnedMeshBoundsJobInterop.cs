/*
 * Binds the nested UpdateSkinnedMeshBoundsJob struct and its helper structs to their counterparts
 * in a native IL2CPP runtime by resolving and caching native handles. Each type's static
 * constructor first finds its native class pointer as a nested type of its parent. It then runs
 * the native class initializer and stores field handles, looked up by name, and method handles,
 * looked up by integer token, in private static IntPtr fields. The job's pointer must exist before
 * its nested types can resolve, because each nested lookup starts from the parent's stored
 * pointer. GetRequiredComponentTypeCount uses one cached handle to invoke a native static method
 * and unbox its int result.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Unity.Burst.Intrinsics;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Entities.Serialization;
using Unity.Jobs;
using Unity.Transforms;
using UnityEngine.Assertions;
using Unity.Rendering;

namespace Midalio
{

public partial struct AnimationApplicationSystem
{
    public partial struct UpdateSkinnedMeshBoundsJob
    {
        /// <summary>
        /// Runs once, before the struct's statics are first used. Every handle here is derived from
        /// the class pointer set on its first line, so that assignment must stay first.
        /// </summary>
        static UpdateSkinnedMeshBoundsJob()
        {
            // Resolves the job as a nested type of AnimationApplicationSystem, so this depends on
            // the outer struct's NativeClassPtr already being set. The result goes into the
            // per-type pointer store, where the job's own nested types start their lookups.
            global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem>.NativeClassPtr, "UpdateSkinnedMeshBoundsJob");
            // Runs the native class's static initialization before any field or method handle is
            // used, so native statics are ready when a call goes through these handles.
            global::Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr);
            // Field handles are found by their exact native field name. A changed string breaks
            // the lookup even though the C# still compiles.
            NativeFieldInfoPtr_worldBonePoses = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, "worldBonePoses");
            NativeFieldInfoPtr_entityToDataOffsetMap = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, "entityToDataOffsetMap");
            // Looks up the same field name that InternalCompilerQueryAndHandleData uses, but
            // against the job's own class pointer, so the two cached handles refer to different
            // native fields.
            NativeFieldInfoPtr___TypeHandle = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, "__TypeHandle");
            // Methods are found by integer token rather than by name, so overloads that share a
            // name, such as the two Execute variants, each get their own handle. Each token in
            // this block is one greater than the one before it.
            NativeMethodInfoPtr_Execute_Private_Void_byref_SkinnedMeshBounds_byref_AnimatedSkinnedMeshComponent_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663552);
            // This chunk-based Execute takes an ArchetypeChunk, an Int32, a Boolean and a 128-bit
            // value. It is cached separately from the explicit IJobChunk.Execute at the end of the
            // block, which has the same parameters.
            NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663553);
            NativeMethodInfoPtr___ThrowCodeGenException_Private_JobHandle_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663554);
            // Each plain and ByRef pair gets two separate tokens, so calling through one handle
            // never reaches the other overload.
            NativeMethodInfoPtr_Run_Public_Void_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663555);
            NativeMethodInfoPtr_RunByRef_Public_Void_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663556);
            NativeMethodInfoPtr_Run_Public_Void_EntityQuery_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663557);
            NativeMethodInfoPtr_RunByRef_Public_Void_EntityQuery_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663558);
            // The Schedule family repeats this pattern for overloads with and without an
            // EntityQuery and with and without a dependency JobHandle. That gives eight handles,
            // ending with the ByRef Void EntityQuery overload.
            NativeMethodInfoPtr_Schedule_Public_JobHandle_JobHandle_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663559);
            NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_JobHandle_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663560);
            NativeMethodInfoPtr_Schedule_Public_JobHandle_EntityQuery_JobHandle_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663561);
            NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_EntityQuery_JobHandle_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663562);
            NativeMethodInfoPtr_Schedule_Public_Void_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663563);
            NativeMethodInfoPtr_ScheduleByRef_Public_Void_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663564);
            NativeMethodInfoPtr_Schedule_Public_Void_EntityQuery_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663565);
            NativeMethodInfoPtr_ScheduleByRef_Public_Void_EntityQuery_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663566);
            // ScheduleParallel adds two overloads that also take a NativeArray of Int32, so this
            // group holds ten handles and ends just before the interface Execute.
            NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_JobHandle_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663567);
            NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_JobHandle_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663568);
            NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663569);
            NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663570);
            NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663571);
            NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663572);
            NativeMethodInfoPtr_ScheduleParallel_Public_Void_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663573);
            NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663574);
            NativeMethodInfoPtr_ScheduleParallel_Public_Void_EntityQuery_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663575);
            NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_EntityQuery_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663576);
            // The explicit IJobChunk.Execute implementation has its own token, so it can be called
            // apart from the public chunk Execute even though the parameters match.
            NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, 100663577);
        }

        /// <summary>
        /// Explicit layout pins each field at a fixed byte offset so the managed struct's bytes
        /// line up with the native struct's. These offsets must match the native layout exactly.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
        public struct InternalCompilerQueryAndHandleData
        {
            /// <summary>
            /// __TypeHandle starts at offset 0 and DefaultQuery at 80, which reserves up to 80
            /// bytes for the handle struct. Inside it the second component handle starts at 40,
            /// giving each of the two handles a 40-byte slot.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            public global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData.TypeHandle __TypeHandle;

            /// <summary>
            /// DefaultQuery follows the type handles. Moving it from offset 80 would make reads of
            /// the query land inside the handle data, or leave a gap.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(80)]
            public global::Unity.Entities.EntityQuery DefaultQuery;

            /// <summary>
            /// Stays zero until the static constructor below assigns it, like every cached handle
            /// in this struct.
            /// </summary>
            private static readonly global::System.IntPtr NativeFieldInfoPtr___TypeHandle;

            private static readonly global::System.IntPtr NativeFieldInfoPtr_DefaultQuery;

            /// <summary>
            /// This struct's method handles are filled from tokens that continue directly after the
            /// job struct's last one.
            /// </summary>
            private static readonly global::System.IntPtr NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0;

            private static readonly global::System.IntPtr NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0;

            private static readonly global::System.IntPtr NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0;

            /// <summary>
            /// Takes both the query and a span of component types by reference, and returns a
            /// Boolean.
            /// </summary>
            private static readonly global::System.IntPtr NativeMethodInfoPtr_QueryHasRequiredComponentsForExecuteMethodToRun_Public_Static_Boolean_byref_EntityQuery_byref_Span_1_ComponentType_0;

            private static readonly global::System.IntPtr NativeMethodInfoPtr_Init_Public_Void_byref_SystemState_Boolean_0;

            /// <summary>
            /// These Run, Schedule and ScheduleParallel overloads take the job by reference plus a
            /// query. Their handles are distinct from the job's own overloads of the same names,
            /// which were resolved with different tokens.
            /// </summary>
            private static readonly global::System.IntPtr NativeMethodInfoPtr_Run_Public_Void_byref_UpdateSkinnedMeshBoundsJob_EntityQuery_0;

            private static readonly global::System.IntPtr NativeMethodInfoPtr_Schedule_Public_JobHandle_byref_UpdateSkinnedMeshBoundsJob_EntityQuery_JobHandle_0;

            private static readonly global::System.IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_byref_UpdateSkinnedMeshBoundsJob_EntityQuery_JobHandle_0;

            /// <summary>
            /// The two UpdateBaseEntityIndexArray overloads differ by an extra JobHandle parameter
            /// and by return type, so each needs its own token-based handle.
            /// </summary>
            private static readonly global::System.IntPtr NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_Void_byref_UpdateSkinnedMeshBoundsJob_EntityQuery_byref_SystemState_0;

            private static readonly global::System.IntPtr NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_JobHandle_byref_UpdateSkinnedMeshBoundsJob_EntityQuery_JobHandle_byref_SystemState_0;

            private static readonly global::System.IntPtr NativeMethodInfoPtr_AssignEntityManager_Public_Void_byref_UpdateSkinnedMeshBoundsJob_EntityManager_0;

            /// <summary>
            /// Resolves correctly only once UpdateSkinnedMeshBoundsJob's pointer has been stored,
            /// because the nested-type lookup starts from it.
            /// </summary>
            static InternalCompilerQueryAndHandleData()
            {
                global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, "InternalCompilerQueryAndHandleData");
                global::Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr);
                // Uses the same names as this struct's declared fields, so each cached handle and
                // each FieldOffset refer to one field.
                NativeFieldInfoPtr___TypeHandle = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "__TypeHandle");
                NativeFieldInfoPtr_DefaultQuery = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "DefaultQuery");
                // Tokens run one per method from here through AssignEntityManager, continuing the
                // job's sequence without a gap.
                NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663578);
                NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663579);
                NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663580);
                NativeMethodInfoPtr_QueryHasRequiredComponentsForExecuteMethodToRun_Public_Static_Boolean_byref_EntityQuery_byref_Span_1_ComponentType_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663581);
                NativeMethodInfoPtr_Init_Public_Void_byref_SystemState_Boolean_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663582);
                NativeMethodInfoPtr_Run_Public_Void_byref_UpdateSkinnedMeshBoundsJob_EntityQuery_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663583);
                NativeMethodInfoPtr_Schedule_Public_JobHandle_byref_UpdateSkinnedMeshBoundsJob_EntityQuery_JobHandle_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663584);
                NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_byref_UpdateSkinnedMeshBoundsJob_EntityQuery_JobHandle_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663585);
                NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_Void_byref_UpdateSkinnedMeshBoundsJob_EntityQuery_byref_SystemState_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663586);
                NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_JobHandle_byref_UpdateSkinnedMeshBoundsJob_EntityQuery_JobHandle_byref_SystemState_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663587);
                NativeMethodInfoPtr_AssignEntityManager_Public_Void_byref_UpdateSkinnedMeshBoundsJob_EntityManager_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663588);
            }

            [global::Il2CppInterop.Common.Attributes.CallerCountAttribute(0)]
            public static unsafe int GetRequiredComponentTypeCount()
            {
                // Receives a native exception pointer if the call throws. It starts at zero so the
                // check below can tell a clean return from a failure.
                global::System.IntPtr ptr = default;
                // A null argument array is passed because the native method takes no parameters.
                global::System.IntPtr* intPtr = null;
                // The instance argument is 0 because the method is static. The native runtime
                // hands back the int result as a pointer to a boxed object.
                global::System.IntPtr intPtr2 = global::Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0, (global::System.IntPtr)0, (void**)intPtr, ref ptr);
                // Converts a non-zero exception pointer into a managed exception before the result
                // is touched, because after a failure the returned pointer may not hold a boxed
                // int.
                global::Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(ptr);
                // Unboxing yields a pointer to the int payload inside the boxed object, which is
                // then dereferenced to copy the value out. For example, a native result of 2 comes
                // back as a box whose payload reads 2, and 2 is returned.
                return *(int*)global::Il2CppInterop.Runtime.IL2CPP.il2cpp_object_unbox(intPtr2);
            }

            /// <summary>
            /// Holds the component type handles for the two components the job uses, at fixed
            /// offsets that mirror the native struct.
            /// </summary>
            [global::System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
            public struct TypeHandle
            {
                /// <summary>
                /// The SkinnedMeshBounds handle at offset 0 and the AnimatedSkinnedMeshComponent
                /// handle at 40 match, in order, the two by-reference parameters of the job's
                /// private Execute overload.
                /// </summary>
                [global::System.Runtime.InteropServices.FieldOffset(0)]
                public global::Unity.Entities.ComponentTypeHandle<global::Midalio.SkinnedMeshBounds> __Midalio_SkinnedMeshBounds_RW_ComponentTypeHandle;

                /// <summary>
                /// Offset 40 leaves the first 40 bytes to the SkinnedMeshBounds handle. If that
                /// handle's native size changes, this offset and DefaultQuery's offset of 80 in the
                /// enclosing struct must move with it.
                /// </summary>
                [global::System.Runtime.InteropServices.FieldOffset(40)]
                public global::Unity.Entities.ComponentTypeHandle<Midalio.AnimatedSkinnedMeshComponent> __Midalio_AnimatedSkinnedMeshComponent_RO_ComponentTypeHandle;

                /// <summary>
                /// Both field handles are looked up by the full names below, so those strings must
                /// match the native field names character for character.
                /// </summary>
                private static readonly global::System.IntPtr NativeFieldInfoPtr___Midalio_SkinnedMeshBounds_RW_ComponentTypeHandle;

                private static readonly global::System.IntPtr NativeFieldInfoPtr___Midalio_AnimatedSkinnedMeshComponent_RO_ComponentTypeHandle;

                /// <summary>
                /// __AssignHandles and Update both take SystemState by reference. Their tokens,
                /// 100663589 and 100663590, follow AssignEntityManager's.
                /// </summary>
                private static readonly global::System.IntPtr NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0;

                private static readonly global::System.IntPtr NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0;

                /// <summary>
                /// Resolves from InternalCompilerQueryAndHandleData's pointer, so the chain
                /// resolves in order: job, then handle data, then TypeHandle.
                /// </summary>
                static TypeHandle()
                {
                    global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "TypeHandle");
                    global::Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr);
                    NativeFieldInfoPtr___Midalio_SkinnedMeshBounds_RW_ComponentTypeHandle = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr, "__Midalio_SkinnedMeshBounds_RW_ComponentTypeHandle");
                    NativeFieldInfoPtr___Midalio_AnimatedSkinnedMeshComponent_RO_ComponentTypeHandle = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr, "__Midalio_AnimatedSkinnedMeshComponent_RO_ComponentTypeHandle");
                    NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr, 100663589);
                    NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr, 100663590);
                }
            }
        }

        /// <summary>
        /// Declares no instance fields and caches only its native class pointer and one method
        /// handle.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
        public struct InternalCompiler
        {
            /// <summary>
            /// Holds the handle for CheckForErrors, a static method taking an Int32.
            /// </summary>
            private static readonly global::System.IntPtr NativeMethodInfoPtr_CheckForErrors_Public_Static_Void_Int32_0;

            static InternalCompiler()
            {
                // Like the handle-data struct, this resolves as a nested type of the job itself,
                // so it depends only on the job's pointer.
                global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompiler>.NativeClassPtr = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob>.NativeClassPtr, "InternalCompiler");
                global::Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompiler>.NativeClassPtr);
                // Uses the last token in the sequence, one past the token for TypeHandle's Update.
                NativeMethodInfoPtr_CheckForErrors_Public_Static_Void_Int32_0 = global::Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(global::Il2CppInterop.Runtime.Il2CppClassPointerStore<global::Midalio.AnimationApplicationSystem.UpdateSkinnedMeshBoundsJob.InternalCompiler>.NativeClassPtr, 100663591);
            }
        }
    }
}
}
