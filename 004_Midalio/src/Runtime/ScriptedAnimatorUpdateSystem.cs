/*
 * Mirrors a runtime struct and its nested value types, delegate type and static helper class, so
 * that managed code can read their memory and reach their runtime metadata. Each static
 * constructor first resolves its class pointer, by assembly, namespace and name for the outer
 * struct and by name under the parent's pointer for nested types. It then runs the runtime's class
 * initializer and caches field-info and method-info handles, by field name or by metadata token.
 * Explicit-layout fields sit at fixed byte offsets, so one of these structs can overlay native
 * memory directly. The few wrapper methods all pass their arguments as a pointer array to the
 * runtime's invoke call and rethrow any exception it reports.
 */
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Injection;
using Il2CppInterop.Runtime.InteropTypes;
using Il2CppInterop.Runtime.InteropTypes.Arrays;
using Il2CppInterop.Runtime.Runtime;
using System;
using System.Runtime.InteropServices;
using Unity.Entities;
using ScriptedAnimatorUpdateSystem = Midalio.Runtime.ScriptedAnimatorUpdateSystem;

namespace Midalio.Runtime;

/// <summary>
/// The explicit layout places each instance field at a hard-coded byte offset, so reading one of
/// these structs from native memory depends on every offset matching the runtime type exactly.
/// Changing or reordering an offset would make the fields read the wrong bytes.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct ScriptedAnimatorUpdateSystem
{
    /// <summary>
    /// Field-info handle, filled in by the static constructor once the class pointer is known, and
    /// zero until then.
    /// </summary>
    private static readonly nint NativeFieldInfoPtr___TypeHandle;

    private static readonly nint NativeFieldInfoPtr___query_145320945_0;

    private static readonly nint NativeFieldInfoPtr___query_145320945_1;

    /// <summary>
    /// Method-info handles resolved by metadata token in the static constructor. This struct has no
    /// wrapper methods that invoke them.
    /// </summary>
    private static readonly nint NativeMethodInfoPtr_OnUpdate_Public_Virtual_Final_New_Void_byref_SystemState_0;

    private static readonly nint NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0;

    private static readonly nint NativeMethodInfoPtr_OnCreateForCompiler_Public_Virtual_Final_New_Void_byref_SystemState_0;

    private static readonly nint NativeMethodInfoPtr___codegen__OnUpdate_Internal_Static_Void_IntPtr_IntPtr_0;

    private static readonly nint NativeMethodInfoPtr___codegen__OnCreateForCompiler_Internal_Static_Void_IntPtr_IntPtr_0;

    private static readonly nint NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_PDM_0;

    /// <summary>
    /// Starts at offset 0. The nested handle struct spans 136 bytes, since its last member starts
    /// at 104 and the next field here starts at 136.
    /// </summary>
    [FieldOffset(0)]
    public ScriptedAnimatorUpdateSystem.TypeHandle __TypeHandle;

    /// <summary>
    /// The first query occupies bytes 136 to 151, because the second query starts 16 bytes later,
    /// at 152.
    /// </summary>
    [FieldOffset(136)]
    public EntityQuery __query_145320945_0;

    /// <summary>
    /// The second query starts right after the first, at 152 = 136 + 16.
    /// </summary>
    [FieldOffset(152)]
    public EntityQuery __query_145320945_1;

    /// <summary>
    /// The order matters: the class pointer must be stored before the initializer call and the
    /// field and method lookups, because every later call reads it back from the pointer store.
    /// </summary>
    static ScriptedAnimatorUpdateSystem()
    {
        // The class is looked up by assembly file name, namespace and type name. The stored
        // pointer is also what the nested types' static constructors use as their parent.
        Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio.Runtime", "ScriptedAnimatorUpdateSystem");
        // Runs the runtime-side static initializer for the class before any field or method handle
        // is taken from it.
        IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr);
        // Field handles are found by their runtime field names, so renaming a managed field here
        // does not affect the lookup, but the strings must match the runtime type.
        NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, "__TypeHandle");
        NativeFieldInfoPtr___query_145320945_0 = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, "__query_145320945_0");
        NativeFieldInfoPtr___query_145320945_1 = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, "__query_145320945_1");
        // Method handles are found by metadata token instead of by name. The tokens run
        // consecutively through this file, from 100665439 here up to 100665469 in the last nested
        // class.
        NativeMethodInfoPtr_OnUpdate_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, 100665439);
        NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, 100665440);
        NativeMethodInfoPtr_OnCreateForCompiler_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, 100665441);
        NativeMethodInfoPtr___codegen__OnUpdate_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, 100665442);
        NativeMethodInfoPtr___codegen__OnCreateForCompiler_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, 100665443);
        NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_PDM_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, 100665444);
    }

    /// <summary>
    /// A 16-byte value: an 8-byte blob reference at offset 0, followed by two 4-byte floats at
    /// offsets 8 and 12.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct Animation
    {
        private static readonly nint NativeFieldInfoPtr_Clip;

        private static readonly nint NativeFieldInfoPtr_NormalizedTime;

        private static readonly nint NativeFieldInfoPtr_Weight;

        private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_BlobAssetReference_1_AnimationClipBlob_Single_Single_0;

        /// <summary>
        /// The blob reference fills bytes 0 to 7. That is why the first float starts at offset 8.
        /// </summary>
        [FieldOffset(0)]
        public BlobAssetReference<global::Midalio.Runtime.AnimationClipBlob> Clip;

        /// <summary>
        /// A 4-byte float stored at offset 8.
        /// </summary>
        [FieldOffset(8)]
        public float NormalizedTime;

        /// <summary>
        /// A 4-byte float stored at offset 12, so the struct ends at 12 + 4 = 16 bytes.
        /// </summary>
        [FieldOffset(12)]
        public float Weight;

        /// <summary>
        /// Resolves this nested type through the outer struct's class pointer, so it relies on that
        /// pointer having already been set.
        /// </summary>
        static Animation()
        {
            // Nested lookup: the name is searched under the parent's stored class pointer, not by
            // assembly and namespace.
            Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.Animation>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, "Animation");
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.Animation>.NativeClassPtr);
            NativeFieldInfoPtr_Clip = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.Animation>.NativeClassPtr, "Clip");
            NativeFieldInfoPtr_NormalizedTime = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.Animation>.NativeClassPtr, "NormalizedTime");
            NativeFieldInfoPtr_Weight = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.Animation>.NativeClassPtr, "Weight");
            // Token for the constructor that takes a clip reference and two floats. No managed
            // wrapper here calls it.
            NativeMethodInfoPtr__ctor_Public_Void_BlobAssetReference_1_AnimationClipBlob_Single_Single_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.Animation>.NativeClassPtr, 100665445);
        }
    }

    /// <summary>
    /// Holds no instance fields, only cached method handles and the nested types used to walk a
    /// query. Its class pointer is the parent for the three structs below.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IFE_145320945_0
    {
        private static readonly nint NativeMethodInfoPtr_Query_Public_Static_Enumerator_EntityQuery_TypeHandle_byref_SystemState_0;

        private static readonly nint NativeMethodInfoPtr_CompleteDependencyBeforeRW_Public_Static_Void_byref_SystemState_0;

        /// <summary>
        /// Like the other static constructors, it stores the class pointer first, because the token
        /// lookups read it back.
        /// </summary>
        static IFE_145320945_0()
        {
            Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, "IFE_145320945_0");
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0>.NativeClassPtr);
            NativeMethodInfoPtr_Query_Public_Static_Enumerator_EntityQuery_TypeHandle_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0>.NativeClassPtr, 100665446);
            NativeMethodInfoPtr_CompleteDependencyBeforeRW_Public_Static_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0>.NativeClassPtr, 100665447);
        }

        /// <summary>
        /// An 80-byte view of one resolved chunk. An 8-byte pointer at offset 0 is followed by
        /// three buffer accessors of 24 bytes each, at offsets 8, 32 and 56.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct ResolvedChunk
        {
            private static readonly nint NativeFieldInfoPtr_item1_IntPtr;

            private static readonly nint NativeFieldInfoPtr_item2_BufferAccessor;

            private static readonly nint NativeFieldInfoPtr_item3_BufferAccessor;

            private static readonly nint NativeFieldInfoPtr_item4_BufferAccessor;

            private static readonly nint NativeMethodInfoPtr_Get_Public_ValueTuple_Unboxed_4_UncheckedRefRW_1_ScriptedAnimatorState_DynamicBuffer_1_AnimationToProcessComponent_DynamicBuffer_1_AnimatorControllerLayerComponent_DynamicBuffer_1_Animation_Int32_0;

            /// <summary>
            /// A raw 8-byte pointer at offset 0, which is why the first accessor begins at 8.
            /// </summary>
            [FieldOffset(0)]
            public nint item1_IntPtr;

            /// <summary>
            /// Starts at offset 8. The next accessor starts at 32, so each accessor takes 32 - 8 =
            /// 24 bytes.
            /// </summary>
            [FieldOffset(8)]
            public BufferAccessor<global::Midalio.Runtime.AnimationToProcessComponent> item2_BufferAccessor;

            /// <summary>
            /// Starts at 32 = 8 + 24.
            /// </summary>
            [FieldOffset(32)]
            public BufferAccessor<global::Midalio.Runtime.AnimatorControllerLayerComponent> item3_BufferAccessor;

            /// <summary>
            /// Starts at 56 = 32 + 24 and ends at 80. The enumerator relies on that size, because
            /// it places its index fields right after this struct.
            /// </summary>
            [FieldOffset(56)]
            public BufferAccessor<ScriptedAnimatorUpdateSystem.Animation> item4_BufferAccessor;

            static ResolvedChunk()
            {
                Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.ResolvedChunk>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0>.NativeClassPtr, "ResolvedChunk");
                IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.ResolvedChunk>.NativeClassPtr);
                NativeFieldInfoPtr_item1_IntPtr = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.ResolvedChunk>.NativeClassPtr, "item1_IntPtr");
                NativeFieldInfoPtr_item2_BufferAccessor = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.ResolvedChunk>.NativeClassPtr, "item2_BufferAccessor");
                NativeFieldInfoPtr_item3_BufferAccessor = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.ResolvedChunk>.NativeClassPtr, "item3_BufferAccessor");
                NativeFieldInfoPtr_item4_BufferAccessor = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.ResolvedChunk>.NativeClassPtr, "item4_BufferAccessor");
                NativeMethodInfoPtr_Get_Public_ValueTuple_Unboxed_4_UncheckedRefRW_1_ScriptedAnimatorState_DynamicBuffer_1_AnimationToProcessComponent_DynamicBuffer_1_AnimatorControllerLayerComponent_DynamicBuffer_1_Animation_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.ResolvedChunk>.NativeClassPtr, 100665448);
            }
        }

        /// <summary>
        /// A 136-byte set of handles, with a 40-byte component handle at offset 0 followed by three
        /// 32-byte buffer handles.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct TypeHandle
        {
            private static readonly nint NativeFieldInfoPtr_item1_ComponentTypeHandle_RW;

            private static readonly nint NativeFieldInfoPtr_item2_BufferTypeHandle_RW;

            private static readonly nint NativeFieldInfoPtr_item3_BufferTypeHandle_RW;

            private static readonly nint NativeFieldInfoPtr_item4_BufferTypeHandle_RW;

            private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_byref_SystemState_Boolean_0;

            private static readonly nint NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0;

            private static readonly nint NativeMethodInfoPtr_Resolve_Public_ResolvedChunk_ArchetypeChunk_0;

            /// <summary>
            /// The component handle takes bytes 0 to 39, because the first buffer handle starts at
            /// 40.
            /// </summary>
            [FieldOffset(0)]
            public ComponentTypeHandle<global::Midalio.Runtime.ScriptedAnimatorState> item1_ComponentTypeHandle_RW;

            /// <summary>
            /// Starts at 40. The next handle starts at 72, which gives each buffer handle 72 - 40 =
            /// 32 bytes.
            /// </summary>
            [FieldOffset(40)]
            public BufferTypeHandle<global::Midalio.Runtime.AnimationToProcessComponent> item2_BufferTypeHandle_RW;

            /// <summary>
            /// Starts at 72 = 40 + 32.
            /// </summary>
            [FieldOffset(72)]
            public BufferTypeHandle<global::Midalio.Runtime.AnimatorControllerLayerComponent> item3_BufferTypeHandle_RW;

            /// <summary>
            /// Starts at 104 = 72 + 32 and ends at 136. That matches the outer struct's first query
            /// offset, since the outer handle struct embeds this one at offset 0.
            /// </summary>
            [FieldOffset(104)]
            public BufferTypeHandle<ScriptedAnimatorUpdateSystem.Animation> item4_BufferTypeHandle_RW;

            static TypeHandle()
            {
                Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.TypeHandle>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0>.NativeClassPtr, "TypeHandle");
                IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.TypeHandle>.NativeClassPtr);
                NativeFieldInfoPtr_item1_ComponentTypeHandle_RW = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.TypeHandle>.NativeClassPtr, "item1_ComponentTypeHandle_RW");
                NativeFieldInfoPtr_item2_BufferTypeHandle_RW = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.TypeHandle>.NativeClassPtr, "item2_BufferTypeHandle_RW");
                NativeFieldInfoPtr_item3_BufferTypeHandle_RW = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.TypeHandle>.NativeClassPtr, "item3_BufferTypeHandle_RW");
                NativeFieldInfoPtr_item4_BufferTypeHandle_RW = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.TypeHandle>.NativeClassPtr, "item4_BufferTypeHandle_RW");
                NativeMethodInfoPtr__ctor_Public_Void_byref_SystemState_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.TypeHandle>.NativeClassPtr, 100665449);
                NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.TypeHandle>.NativeClassPtr, 100665450);
                NativeMethodInfoPtr_Resolve_Public_ResolvedChunk_ArchetypeChunk_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.TypeHandle>.NativeClassPtr, 100665451);
            }
        }

        /// <summary>
        /// Lays out a 480-byte enumerator state: the inner query enumerator, a copy of the handle
        /// set, the current resolved chunk, and two int indices at the end.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct Enumerator
        {
            private static readonly nint NativeFieldInfoPtr__entityQueryEnumerator;

            private static readonly nint NativeFieldInfoPtr__typeHandle;

            private static readonly nint NativeFieldInfoPtr__resolvedChunk;

            private static readonly nint NativeFieldInfoPtr__currentEntityIndex;

            private static readonly nint NativeFieldInfoPtr__endEntityIndex;

            private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_EntityQuery_TypeHandle_byref_SystemState_0;

            private static readonly nint NativeMethodInfoPtr_Dispose_Public_Virtual_Final_New_Void_0;

            private static readonly nint NativeMethodInfoPtr_MoveNext_Public_Virtual_Final_New_Boolean_0;

            private static readonly nint NativeMethodInfoPtr_get_Current_Public_Virtual_Final_New_get_ValueTuple_Unboxed_4_UncheckedRefRW_1_ScriptedAnimatorState_DynamicBuffer_1_AnimationToProcessComponent_DynamicBuffer_1_AnimatorControllerLayerComponent_DynamicBuffer_1_Animation_0;

            private static readonly nint NativeMethodInfoPtr_GetEnumerator_Public_Enumerator_0;

            private static readonly nint NativeMethodInfoPtr_Reset_Public_Virtual_Final_New_Void_0;

            private static readonly nint NativeMethodInfoPtr_Method_Private_Virtual_Final_New_get_Object_0;

            public Il2CppSystem.Object prop_Object_0
            {
                [CallerCount(0)]
                [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142478, XrefRangeEnd = 2142483, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
                get { return null; }
            }

            /// <summary>
            /// The inner query enumerator occupies bytes 0 to 255, since the handle copy starts at
            /// 256.
            /// </summary>
            [FieldOffset(0)]
            public Unity.Entities.Internal.InternalEntityQueryEnumerator _entityQueryEnumerator;

            /// <summary>
            /// Takes 136 bytes, from 256 to 392, which is exactly where the resolved chunk begins.
            /// </summary>
            [FieldOffset(256)]
            public IFE_145320945_0.TypeHandle _typeHandle;

            /// <summary>
            /// Takes 80 bytes, from 392 to 472, which puts the first index at 472.
            /// </summary>
            [FieldOffset(392)]
            public IFE_145320945_0.ResolvedChunk _resolvedChunk;

            /// <summary>
            /// A 4-byte int at 472, immediately followed by the end index at 476.
            /// </summary>
            [FieldOffset(472)]
            public int _currentEntityIndex;

            /// <summary>
            /// The last field, a 4-byte int at 476, which brings the struct to 480 bytes.
            /// </summary>
            [FieldOffset(476)]
            public int _endEntityIndex;

            /// <summary>
            /// Its lookup uses the parent's pointer, which this struct's parent stores in its own
            /// static constructor.
            /// </summary>
            static Enumerator()
            {
                Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0>.NativeClassPtr, "Enumerator");
                IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr);
                NativeFieldInfoPtr__entityQueryEnumerator = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr, "_entityQueryEnumerator");
                NativeFieldInfoPtr__typeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr, "_typeHandle");
                NativeFieldInfoPtr__resolvedChunk = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr, "_resolvedChunk");
                NativeFieldInfoPtr__currentEntityIndex = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr, "_currentEntityIndex");
                NativeFieldInfoPtr__endEntityIndex = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr, "_endEntityIndex");
                NativeMethodInfoPtr__ctor_Public_Void_EntityQuery_TypeHandle_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr, 100665452);
                NativeMethodInfoPtr_Dispose_Public_Virtual_Final_New_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr, 100665453);
                NativeMethodInfoPtr_MoveNext_Public_Virtual_Final_New_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr, 100665454);
                NativeMethodInfoPtr_get_Current_Public_Virtual_Final_New_get_ValueTuple_Unboxed_4_UncheckedRefRW_1_ScriptedAnimatorState_DynamicBuffer_1_AnimationToProcessComponent_DynamicBuffer_1_AnimatorControllerLayerComponent_DynamicBuffer_1_Animation_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr, 100665455);
                NativeMethodInfoPtr_GetEnumerator_Public_Enumerator_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr, 100665456);
                NativeMethodInfoPtr_Reset_Public_Virtual_Final_New_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr, 100665457);
                NativeMethodInfoPtr_Method_Private_Virtual_Final_New_get_Object_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.IFE_145320945_0.Enumerator>.NativeClassPtr, 100665458);
            }
        }
    }

    /// <summary>
    /// Embeds the 136-byte handle set at offset 0 and adds nothing else. That keeps its size equal
    /// to the offset of the outer struct's first query.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct TypeHandle
    {
        private static readonly nint NativeFieldInfoPtr___IFE_145320945_0_RW_TypeHandle;

        private static readonly nint NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0;

        /// <summary>
        /// Sits at offset 0, so this struct and the handle set it contains share the same bytes.
        /// </summary>
        [FieldOffset(0)]
        public ScriptedAnimatorUpdateSystem.IFE_145320945_0.TypeHandle __IFE_145320945_0_RW_TypeHandle;

        static TypeHandle()
        {
            Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.TypeHandle>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, "TypeHandle");
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.TypeHandle>.NativeClassPtr);
            NativeFieldInfoPtr___IFE_145320945_0_RW_TypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.TypeHandle>.NativeClassPtr, "__IFE_145320945_0_RW_TypeHandle");
            NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.TypeHandle>.NativeClassPtr, 100665459);
        }
    }

    /// <summary>
    /// Managed wrapper for a runtime delegate type, resolved by the nested type name given in the
    /// attribute. Its invoke signature, as cached below, takes two IntPtr arguments and returns
    /// nothing.
    /// </summary>
    [ObfuscatedName("Midalio.Runtime.ScriptedAnimatorUpdateSystem+__codegen__OnUpdate_00000739$PostfixBurstDelegate")]
    public sealed class MulticastDelegateNPublicSealedVoInInUnique : Il2CppSystem.MulticastDelegate
    {
        private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;

        private static readonly nint NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0;

        private static readonly nint NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0;

        private static readonly nint NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;

        static MulticastDelegateNPublicSealedVoInInUnique()
        {
            // Unlike the other static constructors, this one resolves the class and its method
            // tokens without calling the runtime class initializer.
            Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.MulticastDelegateNPublicSealedVoInInUnique>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, "__codegen__OnUpdate_00000739$PostfixBurstDelegate");
            NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.MulticastDelegateNPublicSealedVoInInUnique>.NativeClassPtr, 100665460);
            NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.MulticastDelegateNPublicSealedVoInInUnique>.NativeClassPtr, 100665461);
            NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.MulticastDelegateNPublicSealedVoInInUnique>.NativeClassPtr, 100665462);
            NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.MulticastDelegateNPublicSealedVoInInUnique>.NativeClassPtr, 100665463);
        }

        /// <summary>
        /// Calls the runtime's EndInvoke on this delegate with one argument and discards the call's
        /// return value.
        /// </summary>
        [CallerCount(0)]
        [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
        public unsafe void EndInvoke(Il2CppSystem.IAsyncResult a)
        {
            // Converts this wrapper to its native pointer and discards the result. The NotNull
            // conversion makes the call fail early if the wrapper has no native object.
            IL2CPP.Il2CppObjectBaseToPtrNotNull(this);
            IntPtr zero = IntPtr.Zero;
            // A one-slot argument array on the stack, holding the single IAsyncResult argument.
            void** ptr = stackalloc void*[1];
            *ptr = (void*)IL2CPP.Il2CppObjectBaseToPtr(a);
            // The exception pointer is passed by reference and stays zero unless the invoked
            // method throws.
            IntPtr intPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, IL2CPP.Il2CppObjectBaseToPtrNotNull(this), ptr, ref zero);
            // Turns a nonzero exception pointer into a managed exception, so a failure inside the
            // runtime call reaches the caller.
            Il2CppException.RaiseExceptionIfNecessary(zero);
        }

        public MulticastDelegateNPublicSealedVoInInUnique(IntPtr pointer)
            : base(pointer)
        {
        }

        /// <summary>
        /// Wraps a managed Action with the same two-IntPtr shape in this runtime delegate type,
        /// through the interop library's delegate conversion.
        /// </summary>
        public static implicit operator MulticastDelegateNPublicSealedVoInInUnique(Action<IntPtr, IntPtr> d)
        {
            return DelegateSupport.ConvertDelegate<ScriptedAnimatorUpdateSystem.MulticastDelegateNPublicSealedVoInInUnique>(d);
        }

        /// <summary>
        /// Combines the two delegates on the runtime side, then casts the untyped result back to
        /// this wrapper type.
        /// </summary>
        public static MulticastDelegateNPublicSealedVoInInUnique operator +(MulticastDelegateNPublicSealedVoInInUnique a, MulticastDelegateNPublicSealedVoInInUnique b)
        {
            return Il2CppSystem.Delegate.Combine(a, b).Cast<ScriptedAnimatorUpdateSystem.MulticastDelegateNPublicSealedVoInInUnique>();
        }

        /// <summary>
        /// Removes b's invocation list from a. When nothing is left, the runtime returns null and
        /// the method returns null too.
        /// </summary>
        public static MulticastDelegateNPublicSealedVoInInUnique operator -(MulticastDelegateNPublicSealedVoInInUnique a, MulticastDelegateNPublicSealedVoInInUnique b)
        {
            Il2CppSystem.Delegate a2 = Il2CppSystem.Delegate.Remove(a, b);
            // Only casts a non-null result, because removing every target leaves no delegate to
            // cast.
            if (a2 != null)
            {
                a2 = a2.Cast<ScriptedAnimatorUpdateSystem.MulticastDelegateNPublicSealedVoInInUnique>();
            }
            // The cast through object lets a null Delegate come back as a null wrapper instead of
            // failing.
            return (MulticastDelegateNPublicSealedVoInInUnique)(object)a2;
        }
    }

    /// <summary>
    /// Wraps a static runtime class that exposes a function pointer, a deferred-compilation value
    /// and static setup methods. All of its members are static and act on the runtime class, not on
    /// an instance.
    /// </summary>
    [ObfuscatedName("Midalio.Runtime.ScriptedAnimatorUpdateSystem+__codegen__OnUpdate_00000739$BurstDirectCall")]
    public abstract class ObjectNInternalAbstractSealedInPoDeInUnique : Il2CppSystem.Object
    {
        private static readonly nint NativeFieldInfoPtr_Pointer;

        private static readonly nint NativeFieldInfoPtr_DeferredCompilation;

        private static readonly nint NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;

        private static readonly nint NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;

        private static readonly nint NativeMethodInfoPtr_Constructor_Public_Static_Void_0;

        private static readonly nint NativeMethodInfoPtr_Initialize_Public_Static_Void_0;

        private static readonly nint NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;

        static ObjectNInternalAbstractSealedInPoDeInUnique()
        {
            Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.ObjectNInternalAbstractSealedInPoDeInUnique>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem>.NativeClassPtr, "__codegen__OnUpdate_00000739$BurstDirectCall");
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.ObjectNInternalAbstractSealedInPoDeInUnique>.NativeClassPtr);
            NativeFieldInfoPtr_Pointer = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.ObjectNInternalAbstractSealedInPoDeInUnique>.NativeClassPtr, "Pointer");
            NativeFieldInfoPtr_DeferredCompilation = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.ObjectNInternalAbstractSealedInPoDeInUnique>.NativeClassPtr, "DeferredCompilation");
            NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.ObjectNInternalAbstractSealedInPoDeInUnique>.NativeClassPtr, 100665464);
            NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.ObjectNInternalAbstractSealedInPoDeInUnique>.NativeClassPtr, 100665465);
            NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.ObjectNInternalAbstractSealedInPoDeInUnique>.NativeClassPtr, 100665466);
            NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.ObjectNInternalAbstractSealedInPoDeInUnique>.NativeClassPtr, 100665467);
            NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.Runtime.ScriptedAnimatorUpdateSystem.ObjectNInternalAbstractSealedInPoDeInUnique>.NativeClassPtr, 100665469);
        }

        /// <summary>
        /// Invokes the runtime's static getter and returns the IntPtr it produces.
        /// </summary>
        [CallerCount(0)]
        [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142560, XrefRangeEnd = 2142582, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
        public static unsafe IntPtr GetFunctionPointer()
        {
            IntPtr zero = IntPtr.Zero;
            void** ptr = null;
            // A static call, so the instance is a zero pointer and the argument array is null.
            IntPtr intPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, IntPtr.Zero, ptr, ref zero);
            Il2CppException.RaiseExceptionIfNecessary(zero);
            // The runtime returns the IntPtr result boxed, so it is unboxed and read as an IntPtr.
            // A null box here would be dereferenced.
            return *(IntPtr*)(void*)IL2CPP.il2cpp_object_unbox(intPtr);
        }

        /// <summary>
        /// Invokes the runtime's static method of this name with no arguments and rethrows any
        /// exception it reports.
        /// </summary>
        [CallerCount(0)]
        [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142582, XrefRangeEnd = 2142592, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
        public static unsafe void Constructor()
        {
            IntPtr zero = IntPtr.Zero;
            void** ptr = null;
            IntPtr intPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Constructor_Public_Static_Void_0, IntPtr.Zero, ptr, ref zero);
            Il2CppException.RaiseExceptionIfNecessary(zero);
        }

        /// <summary>
        /// Same calling pattern as Constructor: a static call with no arguments, and any runtime
        /// exception is rethrown in managed code.
        /// </summary>
        [CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
        [CallerCount(7)]
        public static unsafe void Initialize()
        {
            IntPtr zero = IntPtr.Zero;
            void** ptr = null;
            IntPtr intPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Public_Static_Void_0, IntPtr.Zero, ptr, ref zero);
            Il2CppException.RaiseExceptionIfNecessary(zero);
        }

        public ObjectNInternalAbstractSealedInPoDeInUnique(IntPtr pointer)
            : base(pointer)
        {
        }

        /// <summary>
        /// Reads the runtime class's static Pointer field on every access, so the value is never
        /// cached on the managed side.
        /// </summary>
        public static unsafe IntPtr Pointer
        {
            get
            {
                IntPtr value;
                // The runtime writes the field's value straight into the stack local through its
                // address.
                IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_Pointer, &value);
                return value;
            }
        }

        /// <summary>
        /// Reads the static DeferredCompilation field the same way, with a fresh runtime read on
        /// each access.
        /// </summary>
        public static unsafe IntPtr DeferredCompilation
        {
            get
            {
                IntPtr value;
                IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_DeferredCompilation, &value);
                return value;
            }
        }
    }
}
