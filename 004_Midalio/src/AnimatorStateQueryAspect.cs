/*
 * Gives managed code a struct with the same layout as the native AnimatorStateQueryAspect in
 * Midalio.Runtime.dll, running under the IL2CPP runtime, so it can read the aspect's buffer of
 * AnimatorControllerLayerComponent and call into its native methods. Each struct's static
 * constructor finds its native class, runs the class initializer, and then caches field handles by
 * name and method handles by metadata token. The nested types follow the Unity Entities pattern of
 * lookup, resolved chunk view, type handle and enumerator, all built around that same layer
 * buffer. GetRequiredComponentTypeCount is the only member here that calls native code.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Injection;
using Unity.Entities;
using Unity.Entities.Internal;
using Unity.Jobs;
using UnityEngine;
using Object = System.Object;
namespace Midalio
{
    /// <summary>
    /// Explicit layout places each field at the byte offset given, so the managed struct's memory
    /// lines up with the native struct's. Any field added or moved must keep the native offsets, or
    /// reads will land on the wrong bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct AnimatorStateQueryAspect
    {
        /// <summary>
        /// Field handle for layersArr, resolved by name in the static constructor. It stays zero if
        /// the runtime has no field of that name.
        /// </summary>
        private static readonly nint NativeFieldInfoPtr_layersArr;

        /// <summary>
        /// Method handles like this one are opaque runtime pointers fetched by metadata token. They
        /// are only meaningful for the class pointer they were looked up on.
        /// </summary>
        private static readonly nint NativeMethodInfoPtr_GetLayerCurrentStateInfo_Public_RuntimeStateInfo_Int32_0;

        private static readonly nint NativeMethodInfoPtr_GetLayerCurrentTransitionInfo_Public_RuntimeTransitionInfo_Int32_0;

        private static readonly nint NativeMethodInfoPtr_IsInTransition_Public_Boolean_Int32_0;

        private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_DynamicBuffer_1_AnimatorControllerLayerComponent_0;

        private static readonly nint NativeMethodInfoPtr_CreateAspect_Public_Virtual_Final_New_AnimatorStateQueryAspect_Entity_byref_SystemState_0;

        private static readonly nint NativeMethodInfoPtr_AddComponentRequirementsTo_Public_Virtual_Final_New_Void_byref_UnsafeList_Unboxed_1_ComponentType_0;

        private static readonly nint NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0;

        private static readonly nint NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0;

        private static readonly nint NativeMethodInfoPtr_Query_Public_Static_Enumerator_EntityQuery_TypeHandle_0;

        private static readonly nint NativeMethodInfoPtr_CompleteDependencyBeforeRO_Public_Virtual_Final_New_Void_byref_SystemState_0;

        private static readonly nint NativeMethodInfoPtr_CompleteDependencyBeforeRW_Public_Virtual_Final_New_Void_byref_SystemState_0;

        /// <summary>
        /// The aspect's only data: the dynamic buffer of per-layer animator controller components,
        /// at offset 0 to match the native struct. The field is readonly, so it can only be set by
        /// a constructor, not by later code.
        /// </summary>
        [FieldOffset(0)]
        public readonly DynamicBuffer<AnimatorControllerLayerComponent> layersArr;

        /// <summary>
        /// Runs once, before the first use of this struct's static members, and fills every cached
        /// handle that the members below rely on.
        /// </summary>
        static AnimatorStateQueryAspect()
        {
            // The class is found by assembly file name, namespace and type name. Every later
            // lookup in this constructor and in the nested types' constructors uses this pointer.
            Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "AnimatorStateQueryAspect");
            // Runs the native static initializer before any field or method handle is read from
            // the class, so native statics are ready before the first invoke.
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr);
            NativeFieldInfoPtr_layersArr = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, "layersArr");
            // Each method is looked up by its fixed metadata token rather than by name. A token
            // that does not match the loaded assembly would give a wrong or empty handle.
            NativeMethodInfoPtr_GetLayerCurrentStateInfo_Public_RuntimeStateInfo_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, 100664140);
            NativeMethodInfoPtr_GetLayerCurrentTransitionInfo_Public_RuntimeTransitionInfo_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, 100664141);
            NativeMethodInfoPtr_IsInTransition_Public_Boolean_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, 100664142);
            NativeMethodInfoPtr__ctor_Public_Void_DynamicBuffer_1_AnimatorControllerLayerComponent_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, 100664143);
            NativeMethodInfoPtr_CreateAspect_Public_Virtual_Final_New_AnimatorStateQueryAspect_Entity_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, 100664144);
            NativeMethodInfoPtr_AddComponentRequirementsTo_Public_Virtual_Final_New_Void_byref_UnsafeList_Unboxed_1_ComponentType_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, 100664145);
            NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, 100664146);
            NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, 100664147);
            NativeMethodInfoPtr_Query_Public_Static_Enumerator_EntityQuery_TypeHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, 100664148);
            NativeMethodInfoPtr_CompleteDependencyBeforeRO_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, 100664149);
            NativeMethodInfoPtr_CompleteDependencyBeforeRW_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, 100664150);
        }

        /// <summary>
        /// Invokes the native static method and returns its result as a managed int. A native
        /// exception is rethrown as a managed exception instead of returning a value.
        /// </summary>
        [CallerCount(0)]
        public unsafe static int GetRequiredComponentTypeCount()
        {
            // Slot the runtime fills with a native exception object if the call throws; it stays
            // zero on success.
            IntPtr intPtr = default(IntPtr);
            // A null argument array, because the native method takes no parameters.
            IntPtr* pointer = null;
            // IntPtr.Zero is passed as the instance because the method is static. The returned
            // pointer is a boxed native object, not the raw int.
            IntPtr intPtr2 = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0, IntPtr.Zero, (void**)pointer, ref intPtr);
            // Checked before unboxing, so a failed call never reaches the dereference of a result
            // that may be null.
            Il2CppException.RaiseExceptionIfNecessary(intPtr);
            // Unboxing yields a pointer to the value inside the boxed object, and reading it as an
            // int copies out the count.
            return *(int*)(void*)IL2CPP.il2cpp_object_unbox(intPtr2);
        }

        /// <summary>
        /// Eight-byte value type with the same layout as the native nested RuntimeStateInfo: a
        /// 32-bit hash at offset 0 followed by a float at offset 4.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct RuntimeStateInfo
        {
            private static readonly nint NativeFieldInfoPtr_hash;

            private static readonly nint NativeFieldInfoPtr_normalizedTime;

            [FieldOffset(0)]
            public uint hash;

            [FieldOffset(4)]
            public float normalizedTime;

            /// <summary>
            /// Unlike the outer struct, this class is found as a nested type of the outer class. It
            /// therefore needs the outer class pointer to be stored already.
            /// </summary>
            static RuntimeStateInfo()
            {
                Il2CppClassPointerStore<RuntimeStateInfo>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, "RuntimeStateInfo");
                IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<RuntimeStateInfo>.NativeClassPtr);
                NativeFieldInfoPtr_hash = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<RuntimeStateInfo>.NativeClassPtr, "hash");
                NativeFieldInfoPtr_normalizedTime = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<RuntimeStateInfo>.NativeClassPtr, "normalizedTime");
            }
        }

        /// <summary>
        /// Same eight-byte layout as RuntimeStateInfo, a uint hash at 0 and a float at 4, but bound
        /// to the separate native nested type RuntimeTransitionInfo.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct RuntimeTransitionInfo
        {
            private static readonly nint NativeFieldInfoPtr_hash;

            private static readonly nint NativeFieldInfoPtr_normalizedTime;

            [FieldOffset(0)]
            public uint hash;

            [FieldOffset(4)]
            public float normalizedTime;

            static RuntimeTransitionInfo()
            {
                Il2CppClassPointerStore<RuntimeTransitionInfo>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, "RuntimeTransitionInfo");
                IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<RuntimeTransitionInfo>.NativeClassPtr);
                NativeFieldInfoPtr_hash = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<RuntimeTransitionInfo>.NativeClassPtr, "hash");
                NativeFieldInfoPtr_normalizedTime = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<RuntimeTransitionInfo>.NativeClassPtr, "normalizedTime");
            }
        }

        /// <summary>
        /// Holds a buffer lookup for AnimatorControllerLayerComponent, which reads the layer buffer
        /// of any single entity rather than one chunk at a time.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct Lookup
        {
            private static readonly nint NativeFieldInfoPtr_AnimatorStateQueryAspect_layersArrBAc;

            private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_byref_SystemState_0;

            private static readonly nint NativeMethodInfoPtr_Update_Public_Virtual_Final_New_Void_byref_SystemState_0;

            private static readonly nint NativeMethodInfoPtr_get_Item_Public_Virtual_Final_New_get_AnimatorStateQueryAspect_Entity_0;

            /// <summary>
            /// Sole field, at offset 0. It must match the native field named with the same BAc
            /// suffix, which the static constructor resolves by that exact name.
            /// </summary>
            [FieldOffset(0)]
            public BufferLookup<AnimatorControllerLayerComponent> AnimatorStateQueryAspect_layersArrBAc;

            static Lookup()
            {
                Il2CppClassPointerStore<AnimatorStateQueryAspect.Lookup>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, "Lookup");
                IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<AnimatorStateQueryAspect.Lookup>.NativeClassPtr);
                NativeFieldInfoPtr_AnimatorStateQueryAspect_layersArrBAc = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AnimatorStateQueryAspect.Lookup>.NativeClassPtr, "AnimatorStateQueryAspect_layersArrBAc");
                NativeMethodInfoPtr__ctor_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Lookup>.NativeClassPtr, 100664151);
                NativeMethodInfoPtr_Update_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Lookup>.NativeClassPtr, 100664152);
                NativeMethodInfoPtr_get_Item_Public_Virtual_Final_New_get_AnimatorStateQueryAspect_Entity_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Lookup>.NativeClassPtr, 100664153);
            }
        }

        /// <summary>
        /// A per-chunk view: a buffer accessor over the layer buffers of every entity in one chunk,
        /// plus how many entities that chunk holds.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct ResolvedChunk
        {
            private static readonly nint NativeFieldInfoPtr_AnimatorStateQueryAspect_layersArrBa;

            private static readonly nint NativeFieldInfoPtr_Length;

            private static readonly nint NativeMethodInfoPtr_get_Item_Public_get_AnimatorStateQueryAspect_Int32_0;

            /// <summary>
            /// Buffer accessor for the chunk's layer buffers. It fills the bytes before Length,
            /// which the explicit layout puts at offset 24.
            /// </summary>
            [FieldOffset(0)]
            public BufferAccessor<AnimatorControllerLayerComponent> AnimatorStateQueryAspect_layersArrBa;

            /// <summary>
            /// Entity count of the resolved chunk, at offset 24 to match the native layout. An
            /// index into the chunk should stay below this count.
            /// </summary>
            [FieldOffset(24)]
            public int Length;

            static ResolvedChunk()
            {
                Il2CppClassPointerStore<AnimatorStateQueryAspect.ResolvedChunk>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, "ResolvedChunk");
                IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<AnimatorStateQueryAspect.ResolvedChunk>.NativeClassPtr);
                NativeFieldInfoPtr_AnimatorStateQueryAspect_layersArrBa = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AnimatorStateQueryAspect.ResolvedChunk>.NativeClassPtr, "AnimatorStateQueryAspect_layersArrBa");
                NativeFieldInfoPtr_Length = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AnimatorStateQueryAspect.ResolvedChunk>.NativeClassPtr, "Length");
                NativeMethodInfoPtr_get_Item_Public_get_AnimatorStateQueryAspect_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.ResolvedChunk>.NativeClassPtr, 100664154);
            }
        }

        /// <summary>
        /// Wraps a buffer type handle for the layer component. A chunk is turned into a
        /// ResolvedChunk through the method handle for Resolve cached below.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct TypeHandle
        {
            private static readonly nint NativeFieldInfoPtr_AnimatorStateQueryAspect_layersArrBAc;

            private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_byref_SystemState_0;

            private static readonly nint NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0;

            private static readonly nint NativeMethodInfoPtr_Resolve_Public_ResolvedChunk_ArchetypeChunk_0;

            /// <summary>
            /// The buffer type handle, at offset 0. Its native name ends in BAc, like the Lookup
            /// field, and is resolved by that exact string.
            /// </summary>
            [FieldOffset(0)]
            public BufferTypeHandle<AnimatorControllerLayerComponent> AnimatorStateQueryAspect_layersArrBAc;

            static TypeHandle()
            {
                Il2CppClassPointerStore<AnimatorStateQueryAspect.TypeHandle>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, "TypeHandle");
                IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<AnimatorStateQueryAspect.TypeHandle>.NativeClassPtr);
                NativeFieldInfoPtr_AnimatorStateQueryAspect_layersArrBAc = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AnimatorStateQueryAspect.TypeHandle>.NativeClassPtr, "AnimatorStateQueryAspect_layersArrBAc");
                NativeMethodInfoPtr__ctor_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.TypeHandle>.NativeClassPtr, 100664155);
                NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.TypeHandle>.NativeClassPtr, 100664156);
                NativeMethodInfoPtr_Resolve_Public_ResolvedChunk_ArchetypeChunk_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.TypeHandle>.NativeClassPtr, 100664157);
            }
        }

        /// <summary>
        /// Iterates the aspect over an entity query by combining a resolved chunk, an internal
        /// query enumerator and the type handle. The three are laid out back to back at fixed
        /// native offsets.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct Enumerator
        {
            private static readonly nint NativeFieldInfoPtr__Resolved;

            private static readonly nint NativeFieldInfoPtr__QueryEnumerator;

            private static readonly nint NativeFieldInfoPtr__Handle;

            private static readonly nint NativeMethodInfoPtr__ctor_Internal_Void_EntityQuery_TypeHandle_0;

            private static readonly nint NativeMethodInfoPtr_Dispose_Public_Virtual_Final_New_Void_0;

            private static readonly nint NativeMethodInfoPtr_MoveNext_Public_Virtual_Final_New_Boolean_0;

            private static readonly nint NativeMethodInfoPtr_MoveNextCold_Private_Boolean_0;

            private static readonly nint NativeMethodInfoPtr_get_Current_Public_Virtual_Final_New_get_AnimatorStateQueryAspect_0;

            private static readonly nint NativeMethodInfoPtr_GetEnumerator_Public_Enumerator_0;

            private static readonly nint NativeMethodInfoPtr_Method_Private_Virtual_Final_New_Void_0;

            private static readonly nint NativeMethodInfoPtr_Method_Private_Virtual_Final_New_get_Object_0;

            private static readonly nint NativeMethodInfoPtr_Method_Private_Virtual_Final_New_IEnumerator_1_AnimatorStateQueryAspect_0;

            private static readonly nint NativeMethodInfoPtr_Method_Private_Virtual_Final_New_IEnumerator_0;

            /// <summary>
            /// Current chunk view, at offset 0. It occupies the bytes up to the query enumerator at
            /// offset 32.
            /// </summary>
            [FieldOffset(0)]
            public ResolvedChunk _Resolved;

            /// <summary>
            /// Internal query enumerator that steps through the query's matching chunks and
            /// entities. The next field starts at offset 288, which bounds its size.
            /// </summary>
            [FieldOffset(32)]
            public InternalEntityQueryEnumerator _QueryEnumerator;

            /// <summary>
            /// Type handle used to resolve each new chunk into _Resolved. It sits after the query
            /// enumerator at offset 288.
            /// </summary>
            [FieldOffset(288)]
            public TypeHandle _Handle;

            /// <summary>
            /// Object-typed property. Its getter does not call native code and returns null on
            /// every call.
            /// </summary>
            public Il2CppSystem.Object prop_Object_0
            {
                [CallerCount(0)]
                [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2133328, XrefRangeEnd = 2133333, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
                get { return null; }
            }

            /// <summary>
            /// Resolves the nested Enumerator class and caches handles for its three fields and ten
            /// methods, in the same way as the other nested types.
            /// </summary>
            static Enumerator()
            {
                Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AnimatorStateQueryAspect>.NativeClassPtr, "Enumerator");
                IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr);
                NativeFieldInfoPtr__Resolved = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, "_Resolved");
                NativeFieldInfoPtr__QueryEnumerator = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, "_QueryEnumerator");
                NativeFieldInfoPtr__Handle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, "_Handle");
                // The constructor handle takes a query and a TypeHandle. The tokens that follow
                // cover Dispose, MoveNext, MoveNextCold, Current, GetEnumerator and four private
                // interface methods, in token order.
                NativeMethodInfoPtr__ctor_Internal_Void_EntityQuery_TypeHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, 100664158);
                NativeMethodInfoPtr_Dispose_Public_Virtual_Final_New_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, 100664159);
                NativeMethodInfoPtr_MoveNext_Public_Virtual_Final_New_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, 100664160);
                NativeMethodInfoPtr_MoveNextCold_Private_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, 100664161);
                NativeMethodInfoPtr_get_Current_Public_Virtual_Final_New_get_AnimatorStateQueryAspect_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, 100664162);
                NativeMethodInfoPtr_GetEnumerator_Public_Enumerator_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, 100664163);
                NativeMethodInfoPtr_Method_Private_Virtual_Final_New_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, 100664164);
                NativeMethodInfoPtr_Method_Private_Virtual_Final_New_get_Object_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, 100664165);
                NativeMethodInfoPtr_Method_Private_Virtual_Final_New_IEnumerator_1_AnimatorStateQueryAspect_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, 100664166);
                NativeMethodInfoPtr_Method_Private_Virtual_Final_New_IEnumerator_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AnimatorStateQueryAspect.Enumerator>.NativeClassPtr, 100664167);
            }
        }
    }
}
