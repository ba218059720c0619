/*
 * Makes a native entities system struct, its nested job structs, its handle cache and its
 * per-method delegate and call helpers usable from managed code through Il2CppInterop. Each type's
 * static constructor first stores its native class pointer, then looks up field info pointers by
 * name and method info pointers by metadata token, and keeps them in private static fields. The
 * outer pointer is found by assembly, namespace and type name, and the nested ones are found
 * through that outer pointer, so the outer pointer has to be stored first. The structs carry fixed
 * byte offsets so their data can be read or written in place. The classes forward their calls
 * through il2cpp_runtime_invoke and turn any native exception into a managed one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Unity.Burst;
using Unity.Entities;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Injection;
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Runtime.InteropTypes.Fields;
using Il2CppInterop.Runtime.InteropTypes.Arrays;
using Object = UnityEngine.Object;


namespace Midalio
{
    /// <summary>
    /// The explicit layout mirrors the native struct byte for byte, so every FieldOffset must match
    /// the layout in Midalio.Runtime.dll. A wrong offset makes reads and writes land inside a
    /// neighbouring field rather than fail.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct AnimationCullingSystem
    {
        /// <summary>
        /// Field info handles for the native instance fields, one per mirrored field. They stay
        /// zero until the static constructor fills them in. The struct's own data is read through
        /// its FieldOffset layout, not through these handles.
        /// </summary>
        private static readonly System.IntPtr NativeFieldInfoPtr_cullAnimationTagQuery;
        private static readonly System.IntPtr NativeFieldInfoPtr___TypeHandle;
        private static readonly System.IntPtr NativeFieldInfoPtr___query_105584045_0;
        private static readonly System.IntPtr NativeFieldInfoPtr___query_105584045_1;
        private static readonly System.IntPtr NativeFieldInfoPtr___query_105584045_2;
        /// <summary>
        /// Method info handles for OnCreate, OnUpdate, __AssignQueries and OnCreateForCompiler, for
        /// the three __codegen__ statics that take two IntPtr arguments, and for the two Method
        /// statics. The suffix of each name records visibility and parameter types, such as byref
        /// SystemState or IntPtr, IntPtr. That keeps handles for methods with different signatures
        /// apart.
        /// </summary>
        private static readonly System.IntPtr NativeMethodInfoPtr_OnCreate_Public_Virtual_Final_New_Void_byref_SystemState_0;
        private static readonly System.IntPtr NativeMethodInfoPtr_OnUpdate_Public_Virtual_Final_New_Void_byref_SystemState_0;
        private static readonly System.IntPtr NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0;
        private static readonly System.IntPtr NativeMethodInfoPtr_OnCreateForCompiler_Public_Virtual_Final_New_Void_byref_SystemState_0;
        private static readonly System.IntPtr NativeMethodInfoPtr___codegen__OnCreate_Internal_Static_Void_IntPtr_IntPtr_0;
        private static readonly System.IntPtr NativeMethodInfoPtr___codegen__OnUpdate_Internal_Static_Void_IntPtr_IntPtr_0;
        private static readonly System.IntPtr NativeMethodInfoPtr___codegen__OnCreateForCompiler_Internal_Static_Void_IntPtr_IntPtr_0;
        private static readonly System.IntPtr NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_0;
        private static readonly System.IntPtr NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_PDM_0;
        /// <summary>
        /// Starts at 0x0, and the next field starts at 0x10, so EntityQuery takes 16 bytes in this
        /// layout. The three __query fields below keep the same 0x10 stride.
        /// </summary>
        [FieldOffset(0x0)]
        public Unity.Entities.EntityQuery cullAnimationTagQuery;
        /// <summary>
        /// The TypeHandle cache is embedded by value from 0x10 up to the first __query field at
        /// 0xD8, a span of 0xC8 (200) bytes. The offsets are fixed numbers, so a change in
        /// TypeHandle's native size is not picked up here, and the fields after it would have to be
        /// moved by hand.
        /// </summary>
        [FieldOffset(0x10)]
        public global::Midalio.AnimationCullingSystem.TypeHandle __TypeHandle;
        /// <summary>
        /// The three queries sit at 0xD8, 0xE8 and 0xF8, each 0x10 past the one before.
        /// </summary>
        [FieldOffset(0xD8)]
        public Unity.Entities.EntityQuery __query_105584045_0;
        [FieldOffset(0xE8)]
        public Unity.Entities.EntityQuery __query_105584045_1;
        [FieldOffset(0xF8)]
        public Unity.Entities.EntityQuery __query_105584045_2;
        /// <summary>
        /// C# runs this once, before the struct's statics are first used. The class pointer is
        /// stored first because every lookup after it reads that pointer back from
        /// Il2CppClassPointerStore. The nested types' static constructors read it too.
        /// </summary>
        static AnimationCullingSystem()
        {
            // Finds the native class from the assembly file, namespace and type name. All three
            // strings must match the native metadata exactly.
            Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "AnimationCullingSystem");
            // Runs the native class's own static initialisation before any of its fields or
            // methods are looked up.
            Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr);
            // Fields are found by name, so these strings must stay identical to the native field
            // names, leading double underscores included.
            NativeFieldInfoPtr_cullAnimationTagQuery = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "cullAnimationTagQuery");
            NativeFieldInfoPtr___TypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "__TypeHandle");
            NativeFieldInfoPtr___query_105584045_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "__query_105584045_0");
            NativeFieldInfoPtr___query_105584045_1 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "__query_105584045_1");
            NativeFieldInfoPtr___query_105584045_2 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "__query_105584045_2");
            // Methods are found by metadata token instead of by name. The tokens rise in order
            // through this type and the nested types below, and they only hold for the exact
            // metadata of Midalio.Runtime.dll.
            NativeMethodInfoPtr_OnCreate_Public_Virtual_Final_New_Void_byref_SystemState_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, 100664286);
            NativeMethodInfoPtr_OnUpdate_Public_Virtual_Final_New_Void_byref_SystemState_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, 100664287);
            NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, 100664288);
            NativeMethodInfoPtr_OnCreateForCompiler_Public_Virtual_Final_New_Void_byref_SystemState_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, 100664289);
            NativeMethodInfoPtr___codegen__OnCreate_Internal_Static_Void_IntPtr_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, 100664290);
            NativeMethodInfoPtr___codegen__OnUpdate_Internal_Static_Void_IntPtr_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, 100664291);
            NativeMethodInfoPtr___codegen__OnCreateForCompiler_Internal_Static_Void_IntPtr_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, 100664292);
            NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, 100664293);
            NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_PDM_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, 100664294);
        }
        
        /// <summary>
        /// Job data for a chunk job: a culling context value, type handles for chunk-level and
        /// per-entity render bounds and for the animated renderer component, and a lookup for the
        /// cull tag. Three methods are recorded: the public Execute with the IJobChunk parameter
        /// shape (chunk, index, enabled-mask flag, v128 mask), its explicit interface
        /// implementation, and a static IsAxisAlignedBoxVisible that takes an AABB and the context
        /// by reference.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct CullAnimationsJob
        {
            /// <summary>
            /// Field info handles for the five job fields, filled by name in the static constructor
            /// below.
            /// </summary>
            private static readonly System.IntPtr NativeFieldInfoPtr_actx;
            private static readonly System.IntPtr NativeFieldInfoPtr_chunkWrbTypeHandle;
            private static readonly System.IntPtr NativeFieldInfoPtr_wrbTypeHandle;
            private static readonly System.IntPtr NativeFieldInfoPtr_animatedRendererTypeHandle;
            private static readonly System.IntPtr NativeFieldInfoPtr_cullAnimationsTagLookup;
            /// <summary>
            /// Two Execute handles are kept, the public method and the explicit
            /// Unity.Entities.IJobChunk implementation. Their parameter lists match but their
            /// tokens differ.
            /// </summary>
            private static readonly System.IntPtr NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_IsAxisAlignedBoxVisible_Internal_Static_Boolean_byref_AABB_byref_AnimationCullingContext_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;
            /// <summary>
            /// actx sits at 0x0 and the first handle at 0x18, so AnimationCullingContext takes 0x18
            /// (24) bytes here, padding included.
            /// </summary>
            [FieldOffset(0x0)]
            public global::Midalio.AnimationCullingContext actx;
            /// <summary>
            /// The type handles repeat every 0x28 (40) bytes: 0x18, 0x40, 0x68, then the lookup at
            /// 0x90. TypeHandle and DebugDrawRendererBoundingBoxes use the same 40-byte stride for
            /// their handles.
            /// </summary>
            [FieldOffset(0x18)]
            public Unity.Entities.ComponentTypeHandle<Unity.Rendering.ChunkWorldRenderBounds> chunkWrbTypeHandle;
            [FieldOffset(0x40)]
            public Unity.Entities.ComponentTypeHandle<Unity.Rendering.WorldRenderBounds> wrbTypeHandle;
            [FieldOffset(0x68)]
            public Unity.Entities.ComponentTypeHandle<global::Midalio.AnimatedRendererComponent> animatedRendererTypeHandle;
            /// <summary>
            /// Starts at 0x90, where the third handle ends (0x68 + 0x28).
            /// </summary>
            [FieldOffset(0x90)]
            public Unity.Entities.ComponentLookup<global::Midalio.CullAnimationsTag> cullAnimationsTagLookup;
            /// <summary>
            /// Follows the outer constructor's pattern, except that the class comes from
            /// GetIl2CppNestedType, called with the outer class pointer. It therefore relies on
            /// that pointer already being stored.
            /// </summary>
            static CullAnimationsJob()
            {
                Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.CullAnimationsJob>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "CullAnimationsJob");
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.CullAnimationsJob>.NativeClassPtr);
                // The field names must match the native job's fields exactly, as in the outer
                // type.
                NativeFieldInfoPtr_actx = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.CullAnimationsJob>.NativeClassPtr, "actx");
                NativeFieldInfoPtr_chunkWrbTypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.CullAnimationsJob>.NativeClassPtr, "chunkWrbTypeHandle");
                NativeFieldInfoPtr_wrbTypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.CullAnimationsJob>.NativeClassPtr, "wrbTypeHandle");
                NativeFieldInfoPtr_animatedRendererTypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.CullAnimationsJob>.NativeClassPtr, "animatedRendererTypeHandle");
                NativeFieldInfoPtr_cullAnimationsTagLookup = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.CullAnimationsJob>.NativeClassPtr, "cullAnimationsTagLookup");
                // The three method tokens for this job come in the order Execute,
                // IsAxisAlignedBoxVisible, interface Execute, and continue directly after the
                // outer struct's last token.
                NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.CullAnimationsJob>.NativeClassPtr, 100664295);
                NativeMethodInfoPtr_IsAxisAlignedBoxVisible_Internal_Static_Boolean_byref_AABB_byref_AnimationCullingContext_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.CullAnimationsJob>.NativeClassPtr, 100664296);
                NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.CullAnimationsJob>.NativeClassPtr, 100664297);
            }
        }
        
        /// <summary>
        /// Holds the same job data as CullAnimationsJob with a Drawer value placed in front. dd
        /// takes 0x60 (96) bytes, so every shared field sits 0x60 further along: actx moves from
        /// 0x0 to 0x60, chunkWrbTypeHandle from 0x18 to 0x78, and the lookup from 0x90 to 0xF0.
        /// Only Execute and its interface implementation are recorded for this type.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct DebugDrawRendererBoundingBoxes
        {
            /// <summary>
            /// Six field info handles, one for each field of the layout below, including the
            /// Drawer.
            /// </summary>
            private static readonly System.IntPtr NativeFieldInfoPtr_dd;
            private static readonly System.IntPtr NativeFieldInfoPtr_actx;
            private static readonly System.IntPtr NativeFieldInfoPtr_chunkWrbTypeHandle;
            private static readonly System.IntPtr NativeFieldInfoPtr_wrbTypeHandle;
            private static readonly System.IntPtr NativeFieldInfoPtr_animatedRendererTypeHandle;
            private static readonly System.IntPtr NativeFieldInfoPtr_cullAnimationsTagLookup;
            private static readonly System.IntPtr NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;
            /// <summary>
            /// The Drawer is held by value, so its native size decides where actx and every later
            /// field begin.
            /// </summary>
            [FieldOffset(0x0)]
            public global::Midalio.DebugDrawer.Drawer dd;
            [FieldOffset(0x60)]
            public global::Midalio.AnimationCullingContext actx;
            /// <summary>
            /// 0x78 = 0x60 + 0x18, the same offset from actx that chunkWrbTypeHandle has in
            /// CullAnimationsJob.
            /// </summary>
            [FieldOffset(0x78)]
            public Unity.Entities.ComponentTypeHandle<Unity.Rendering.ChunkWorldRenderBounds> chunkWrbTypeHandle;
            [FieldOffset(0xA0)]
            public Unity.Entities.ComponentTypeHandle<Unity.Rendering.WorldRenderBounds> wrbTypeHandle;
            [FieldOffset(0xC8)]
            public Unity.Entities.ComponentTypeHandle<global::Midalio.AnimatedRendererComponent> animatedRendererTypeHandle;
            /// <summary>
            /// 0xF0 = 0x90 + 0x60, so the lookup keeps the position relative to actx that it has in
            /// CullAnimationsJob.
            /// </summary>
            [FieldOffset(0xF0)]
            public Unity.Entities.ComponentLookup<global::Midalio.CullAnimationsTag> cullAnimationsTagLookup;
            /// <summary>
            /// The same resolution order as the other nested types: nested class pointer, native
            /// class init, field names, then method tokens.
            /// </summary>
            static DebugDrawRendererBoundingBoxes()
            {
                Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.DebugDrawRendererBoundingBoxes>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "DebugDrawRendererBoundingBoxes");
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.DebugDrawRendererBoundingBoxes>.NativeClassPtr);
                NativeFieldInfoPtr_dd = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.DebugDrawRendererBoundingBoxes>.NativeClassPtr, "dd");
                NativeFieldInfoPtr_actx = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.DebugDrawRendererBoundingBoxes>.NativeClassPtr, "actx");
                NativeFieldInfoPtr_chunkWrbTypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.DebugDrawRendererBoundingBoxes>.NativeClassPtr, "chunkWrbTypeHandle");
                NativeFieldInfoPtr_wrbTypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.DebugDrawRendererBoundingBoxes>.NativeClassPtr, "wrbTypeHandle");
                NativeFieldInfoPtr_animatedRendererTypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.DebugDrawRendererBoundingBoxes>.NativeClassPtr, "animatedRendererTypeHandle");
                NativeFieldInfoPtr_cullAnimationsTagLookup = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.DebugDrawRendererBoundingBoxes>.NativeClassPtr, "cullAnimationsTagLookup");
                // The Execute tokens follow straight on from CullAnimationsJob's last token.
                NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.DebugDrawRendererBoundingBoxes>.NativeClassPtr, 100664298);
                NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.DebugDrawRendererBoundingBoxes>.NativeClassPtr, 100664299);
            }
        }
        
        /// <summary>
        /// A job whose only data is one type handle for CullAnimationsTag at 0x0, together with the
        /// Execute pair. It has none of the bounds, renderer or context fields that the culling
        /// jobs carry.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct ResetAnimationCullingJob
        {
            private static readonly System.IntPtr NativeFieldInfoPtr_cullAnimationsTypeHandle;
            private static readonly System.IntPtr NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;
            /// <summary>
            /// The single field at 0x0, so the native job's data starts with this handle.
            /// </summary>
            [FieldOffset(0x0)]
            public Unity.Entities.ComponentTypeHandle<global::Midalio.CullAnimationsTag> cullAnimationsTypeHandle;
            /// <summary>
            /// Resolves the nested class through the outer pointer, runs its native class init,
            /// then resolves the single field and the two Execute tokens.
            /// </summary>
            static ResetAnimationCullingJob()
            {
                Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.ResetAnimationCullingJob>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "ResetAnimationCullingJob");
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.ResetAnimationCullingJob>.NativeClassPtr);
                NativeFieldInfoPtr_cullAnimationsTypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.ResetAnimationCullingJob>.NativeClassPtr, "cullAnimationsTypeHandle");
                NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.ResetAnimationCullingJob>.NativeClassPtr, 100664300);
                NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.ResetAnimationCullingJob>.NativeClassPtr, 100664301);
            }
        }
        
        /// <summary>
        /// Cache of four component type handles and one component lookup, embedded in the outer
        /// struct at 0x10. The RO and RW markers in the field names are kept as the native names
        /// have them. CullAnimationsTag appears twice, as an RW type handle and as an RW lookup.
        /// The one recorded method, __AssignHandles, takes SystemState by reference.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct TypeHandle
        {
            /// <summary>
            /// One field info handle per cached handle, matched by the full double-underscore
            /// native names.
            /// </summary>
            private static readonly System.IntPtr NativeFieldInfoPtr___Midalio_CullAnimationsTag_RW_ComponentTypeHandle;
            private static readonly System.IntPtr NativeFieldInfoPtr___Unity_Rendering_WorldRenderBounds_RO_ComponentTypeHandle;
            private static readonly System.IntPtr NativeFieldInfoPtr___Unity_Rendering_ChunkWorldRenderBounds_RO_ComponentTypeHandle;
            private static readonly System.IntPtr NativeFieldInfoPtr___Midalio_AnimatedRendererComponent_RO_ComponentTypeHandle;
            private static readonly System.IntPtr NativeFieldInfoPtr___Midalio_CullAnimationsTag_RW_ComponentLookup;
            private static readonly System.IntPtr NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0;
            /// <summary>
            /// The handles sit at 0x0, 0x28, 0x50 and 0x78, the same 0x28 stride as in the job
            /// structs.
            /// </summary>
            [FieldOffset(0x0)]
            public Unity.Entities.ComponentTypeHandle<global::Midalio.CullAnimationsTag> __Midalio_CullAnimationsTag_RW_ComponentTypeHandle;
            [FieldOffset(0x28)]
            public Unity.Entities.ComponentTypeHandle<Unity.Rendering.WorldRenderBounds> __Unity_Rendering_WorldRenderBounds_RO_ComponentTypeHandle;
            [FieldOffset(0x50)]
            public Unity.Entities.ComponentTypeHandle<Unity.Rendering.ChunkWorldRenderBounds> __Unity_Rendering_ChunkWorldRenderBounds_RO_ComponentTypeHandle;
            [FieldOffset(0x78)]
            public Unity.Entities.ComponentTypeHandle<global::Midalio.AnimatedRendererComponent> __Midalio_AnimatedRendererComponent_RO_ComponentTypeHandle;
            /// <summary>
            /// At 0xA0 here, which is 0xB0 inside the outer struct (0x10 + 0xA0). The outer
            /// struct's next field is at 0xD8, which leaves 0x28 bytes for this lookup, padding
            /// included.
            /// </summary>
            [FieldOffset(0xA0)]
            public Unity.Entities.ComponentLookup<global::Midalio.CullAnimationsTag> __Midalio_CullAnimationsTag_RW_ComponentLookup;
            /// <summary>
            /// Depends on the outer class pointer, as the other nested types do. It resolves five
            /// field names and one method token.
            /// </summary>
            static TypeHandle()
            {
                Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.TypeHandle>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "TypeHandle");
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.TypeHandle>.NativeClassPtr);
                NativeFieldInfoPtr___Midalio_CullAnimationsTag_RW_ComponentTypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.TypeHandle>.NativeClassPtr, "__Midalio_CullAnimationsTag_RW_ComponentTypeHandle");
                NativeFieldInfoPtr___Unity_Rendering_WorldRenderBounds_RO_ComponentTypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.TypeHandle>.NativeClassPtr, "__Unity_Rendering_WorldRenderBounds_RO_ComponentTypeHandle");
                NativeFieldInfoPtr___Unity_Rendering_ChunkWorldRenderBounds_RO_ComponentTypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.TypeHandle>.NativeClassPtr, "__Unity_Rendering_ChunkWorldRenderBounds_RO_ComponentTypeHandle");
                NativeFieldInfoPtr___Midalio_AnimatedRendererComponent_RO_ComponentTypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.TypeHandle>.NativeClassPtr, "__Midalio_AnimatedRendererComponent_RO_ComponentTypeHandle");
                NativeFieldInfoPtr___Midalio_CullAnimationsTag_RW_ComponentLookup = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.TypeHandle>.NativeClassPtr, "__Midalio_CullAnimationsTag_RW_ComponentLookup");
                // __AssignHandles is the only method handle recorded for this type.
                NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.TypeHandle>.NativeClassPtr, 100664302);
            }
        }
        
        /// <summary>
        /// Wrapper for a native delegate type that takes two IntPtr arguments and returns nothing.
        /// The attribute records the native nested-type name, which is the same string the static
        /// constructor passes to GetIl2CppNestedType.
        /// </summary>
        [Il2CppInterop.Common.Attributes.ObfuscatedName("Midalio.AnimationCullingSystem+__codegen__OnCreate_00000374$PostfixBurstDelegate")]
        public unsafe sealed class OnCreatePostfixBurstDelegate : Il2CppSystem.MulticastDelegate
        {
            /// <summary>
            /// Handles for the delegate's constructor, Invoke, BeginInvoke and EndInvoke.
            /// </summary>
            private static readonly System.IntPtr NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;
            /// <summary>
            /// Resolves the nested class pointer and the four delegate method handles. Unlike the
            /// struct types, it does not call il2cpp_runtime_class_init.
            /// </summary>
            static OnCreatePostfixBurstDelegate()
            {
                Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "__codegen__OnCreate_00000374$PostfixBurstDelegate");
                NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate>.NativeClassPtr, 100664303);
                NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate>.NativeClassPtr, 100664304);
                NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate>.NativeClassPtr, 100664305);
                NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate>.NativeClassPtr, 100664306);
            }
            
            /// <summary>
            /// Forwards to the native EndInvoke on this delegate, with the async result as the only
            /// argument. Nothing is returned.
            /// </summary>
            [global::Il2CppInterop.Common.Attributes.CallerCount(0)]
            [global::Il2CppInterop.Common.Attributes.CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public unsafe void EndInvoke(Il2CppSystem.IAsyncResult result)
            {
                // Fetches this object's native pointer and drops it. The same helper is called
                // again below to supply the instance argument.
                Il2CppInterop.Runtime.IL2CPP.Il2CppObjectBaseToPtrNotNull(this);
                // This conversion accepts null and yields a zero pointer, which is passed to
                // native code unchanged.
                var __stack_result = (System.IntPtr)Il2CppInterop.Runtime.IL2CPP.Il2CppObjectBaseToPtr(result);
                // One-slot argument array on the stack. It only has to live for the synchronous
                // call below.
                void** __args = stackalloc void*[1];
                __args[0] = (void*)__stack_result;
                // Despite its name, this receives the native exception pointer, if there is one.
                // It stays zero when the call succeeds.
                System.IntPtr __result = default;
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, Il2CppInterop.Runtime.IL2CPP.Il2CppObjectBaseToPtrNotNull(this), (void**)__args, ref __result);
                // Throws a managed exception for a non-zero pointer. With zero it returns, and the
                // void method ends.
                Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(__result);
            }
            
            /// <summary>
            /// Wraps an existing native delegate object, given by its pointer.
            /// </summary>
            public OnCreatePostfixBurstDelegate(System.IntPtr pointer) : base(pointer) {}
            /// <summary>
            /// Allows a managed Action&lt;IntPtr, IntPtr&gt; to be used where this delegate type is
            /// expected. DelegateSupport.ConvertDelegate builds a native delegate that calls back
            /// into the action.
            /// </summary>
            public static implicit operator global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate(System.Action<System.IntPtr, System.IntPtr> action) => global::Il2CppInterop.Runtime.DelegateSupport.ConvertDelegate<global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate>(action);
            /// <summary>
            /// Combines the two invocation lists on the native side and casts the combined delegate
            /// back to this wrapper type.
            /// </summary>
            public static global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate operator +(global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate first, global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate second) => Il2CppSystem.Delegate.Combine(first, second).Cast<global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate>();
            /// <summary>
            /// Removal can leave an empty list, in which case Delegate.Remove gives null. The
            /// null-conditional then returns null instead of attempting the cast.
            /// </summary>
            public static global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate operator -(global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate first, global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate second) => Il2CppSystem.Delegate.Remove(first, second)?.Cast<global::Midalio.AnimationCullingSystem.OnCreatePostfixBurstDelegate>();
        }
        
        /// <summary>
        /// Helper around a native abstract class that has two static fields, Pointer and
        /// DeferredCompilation, and static methods. Every wrapped method passes a zero instance
        /// pointer to il2cpp_runtime_invoke, since none of them is an instance method.
        /// </summary>
        [Il2CppInterop.Common.Attributes.ObfuscatedName("Midalio.AnimationCullingSystem+__codegen__OnCreate_00000374$BurstDirectCall")]
        public unsafe abstract class OnCreateBurstDirectCall : Il2CppSystem.Object
        {
            /// <summary>
            /// Field handles for the two native statics that the properties at the end of this
            /// class read.
            /// </summary>
            private static readonly System.IntPtr NativeFieldInfoPtr_Pointer;
            private static readonly System.IntPtr NativeFieldInfoPtr_DeferredCompilation;
            private static readonly System.IntPtr NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_Constructor_Public_Static_Void_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_Initialize_Public_Static_Void_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;
            /// <summary>
            /// Resolves this nested class through the outer pointer and runs its native class init.
            /// It then resolves the two static fields and five method tokens.
            /// </summary>
            static OnCreateBurstDirectCall()
            {
                Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreateBurstDirectCall>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "__codegen__OnCreate_00000374$BurstDirectCall");
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreateBurstDirectCall>.NativeClassPtr);
                NativeFieldInfoPtr_Pointer = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreateBurstDirectCall>.NativeClassPtr, "Pointer");
                NativeFieldInfoPtr_DeferredCompilation = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreateBurstDirectCall>.NativeClassPtr, "DeferredCompilation");
                NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreateBurstDirectCall>.NativeClassPtr, 100664307);
                NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreateBurstDirectCall>.NativeClassPtr, 100664308);
                NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreateBurstDirectCall>.NativeClassPtr, 100664309);
                NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreateBurstDirectCall>.NativeClassPtr, 100664310);
                NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnCreateBurstDirectCall>.NativeClassPtr, 100664312);
            }
            
            /// <summary>
            /// Calls the native static GetFunctionPointer and returns the IntPtr it produces.
            /// </summary>
            [global::Il2CppInterop.Common.Attributes.CallerCount(0)]
            [global::Il2CppInterop.Common.Attributes.CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2134855, XrefRangeEnd = 2134877, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public static unsafe System.IntPtr GetFunctionPointer()
            {
                var __exception = System.IntPtr.Zero;
                // A static call with no parameters, so both the instance and the argument array
                // are empty. The IntPtr result comes back boxed as a native object.
                var __returned = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, System.IntPtr.Zero, null, ref __exception);
                Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(__exception);
                // Unboxing gives the address of the IntPtr inside the boxed object, and
                // dereferencing copies the value out. This line runs only after the exception
                // check, so a failed call never reaches the unbox.
                return *(System.IntPtr*)Il2CppInterop.Runtime.IL2CPP.il2cpp_object_unbox(__returned);
            }
            
            /// <summary>
            /// Forwards to the native static Constructor, which takes no arguments and returns
            /// nothing. A native exception is rethrown as a managed one.
            /// </summary>
            [global::Il2CppInterop.Common.Attributes.CallerCount(0)]
            [global::Il2CppInterop.Common.Attributes.CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2134877, XrefRangeEnd = 2134887, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public static unsafe void Constructor()
            {
                var __exception = System.IntPtr.Zero;
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Constructor_Public_Static_Void_0, System.IntPtr.Zero, null, ref __exception);
                Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(__exception);
            }
            
            /// <summary>
            /// Forwards to the native static Initialize in the same way as Constructor. Any
            /// exception surfaces after the call.
            /// </summary>
            [global::Il2CppInterop.Common.Attributes.CallerCount(7)]
            [global::Il2CppInterop.Common.Attributes.CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public static unsafe void Initialize()
            {
                var __exception = System.IntPtr.Zero;
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Public_Static_Void_0, System.IntPtr.Zero, null, ref __exception);
                Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(__exception);
            }
            
            /// <summary>
            /// Wraps an existing native object, given by its pointer.
            /// </summary>
            public OnCreateBurstDirectCall(System.IntPtr pointer) : base(pointer) {}
            /// <summary>
            /// Copies the native static Pointer field into a local on every access. Nothing is
            /// cached on the managed side, so a value changed in native code is seen on the next
            /// read.
            /// </summary>
            public static nint Pointer { get { unsafe { var __result = default(nint); IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_Pointer, &__result); return __result; } } }
            /// <summary>
            /// DeferredCompilation is read the same way, as a pointer-sized integer fetched fresh
            /// on each access.
            /// </summary>
            public static nint DeferredCompilation { get { unsafe { var __result = default(nint); IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_DeferredCompilation, &__result); return __result; } } }
        }
        
        /// <summary>
        /// Mirrors OnCreatePostfixBurstDelegate for the __codegen__OnUpdate native delegate type.
        /// It has the same two-IntPtr, no-result signature but its own method tokens.
        /// </summary>
        [Il2CppInterop.Common.Attributes.ObfuscatedName("Midalio.AnimationCullingSystem+__codegen__OnUpdate_00000375$PostfixBurstDelegate")]
        public unsafe sealed class OnUpdatePostfixBurstDelegate : Il2CppSystem.MulticastDelegate
        {
            /// <summary>
            /// Method handles for the constructor, Invoke, BeginInvoke and EndInvoke of the
            /// OnUpdate delegate type.
            /// </summary>
            private static readonly System.IntPtr NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;
            /// <summary>
            /// Resolves the nested class by the exact name recorded in the attribute, then the four
            /// method tokens. No native class init is run here.
            /// </summary>
            static OnUpdatePostfixBurstDelegate()
            {
                Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "__codegen__OnUpdate_00000375$PostfixBurstDelegate");
                NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate>.NativeClassPtr, 100664313);
                NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate>.NativeClassPtr, 100664314);
                NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate>.NativeClassPtr, 100664315);
                NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate>.NativeClassPtr, 100664316);
            }
            
            /// <summary>
            /// Forwards to the native EndInvoke with one argument, in the same way as the OnCreate
            /// delegate.
            /// </summary>
            [global::Il2CppInterop.Common.Attributes.CallerCount(0)]
            [global::Il2CppInterop.Common.Attributes.CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public unsafe void EndInvoke(Il2CppSystem.IAsyncResult result)
            {
                Il2CppInterop.Runtime.IL2CPP.Il2CppObjectBaseToPtrNotNull(this);
                // A null async result becomes a zero pointer rather than an error at this step.
                var __stack_result = (System.IntPtr)Il2CppInterop.Runtime.IL2CPP.Il2CppObjectBaseToPtr(result);
                void** __args = stackalloc void*[1];
                __args[0] = (void*)__stack_result;
                // Receives the exception pointer from the call; zero means success.
                System.IntPtr __result = default;
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, Il2CppInterop.Runtime.IL2CPP.Il2CppObjectBaseToPtrNotNull(this), (void**)__args, ref __result);
                // A non-zero pointer is thrown as a managed exception.
                Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(__result);
            }
            
            /// <summary>
            /// Wraps an existing native delegate object.
            /// </summary>
            public OnUpdatePostfixBurstDelegate(System.IntPtr pointer) : base(pointer) {}
            /// <summary>
            /// Converts a managed Action&lt;IntPtr, IntPtr&gt; into a native delegate of this type.
            /// </summary>
            public static implicit operator global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate(System.Action<System.IntPtr, System.IntPtr> action) => global::Il2CppInterop.Runtime.DelegateSupport.ConvertDelegate<global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate>(action);
            /// <summary>
            /// Native Combine, then a cast back to this wrapper type.
            /// </summary>
            public static global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate operator +(global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate first, global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate second) => Il2CppSystem.Delegate.Combine(first, second).Cast<global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate>();
            /// <summary>
            /// Yields null when removal empties the list, instead of casting.
            /// </summary>
            public static global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate operator -(global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate first, global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate second) => Il2CppSystem.Delegate.Remove(first, second)?.Cast<global::Midalio.AnimationCullingSystem.OnUpdatePostfixBurstDelegate>();
        }
        
        /// <summary>
        /// Mirrors OnCreateBurstDirectCall for the OnUpdate direct-call class. It has the same two
        /// static fields and the same static forwarding methods.
        /// </summary>
        [Il2CppInterop.Common.Attributes.ObfuscatedName("Midalio.AnimationCullingSystem+__codegen__OnUpdate_00000375$BurstDirectCall")]
        public unsafe abstract class OnUpdateBurstDirectCall : Il2CppSystem.Object
        {
            private static readonly System.IntPtr NativeFieldInfoPtr_Pointer;
            private static readonly System.IntPtr NativeFieldInfoPtr_DeferredCompilation;
            private static readonly System.IntPtr NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_Constructor_Public_Static_Void_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_Initialize_Public_Static_Void_0;
            private static readonly System.IntPtr NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;
            /// <summary>
            /// Runs native class init for this nested class, then resolves its fields by name and
            /// its methods by token.
            /// </summary>
            static OnUpdateBurstDirectCall()
            {
                Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdateBurstDirectCall>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem>.NativeClassPtr, "__codegen__OnUpdate_00000375$BurstDirectCall");
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdateBurstDirectCall>.NativeClassPtr);
                NativeFieldInfoPtr_Pointer = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdateBurstDirectCall>.NativeClassPtr, "Pointer");
                NativeFieldInfoPtr_DeferredCompilation = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdateBurstDirectCall>.NativeClassPtr, "DeferredCompilation");
                NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdateBurstDirectCall>.NativeClassPtr, 100664317);
                NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdateBurstDirectCall>.NativeClassPtr, 100664318);
                NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdateBurstDirectCall>.NativeClassPtr, 100664319);
                NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdateBurstDirectCall>.NativeClassPtr, 100664320);
                NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<global::Midalio.AnimationCullingSystem.OnUpdateBurstDirectCall>.NativeClassPtr, 100664322);
            }
            
            /// <summary>
            /// Returns the native static GetFunctionPointer result for the OnUpdate class.
            /// </summary>
            [global::Il2CppInterop.Common.Attributes.CallerCount(0)]
            [global::Il2CppInterop.Common.Attributes.CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2134941, XrefRangeEnd = 2134963, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public static unsafe System.IntPtr GetFunctionPointer()
            {
                var __exception = System.IntPtr.Zero;
                // A static call with no arguments. The result comes back boxed.
                var __returned = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, System.IntPtr.Zero, null, ref __exception);
                Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(__exception);
                // Unboxes and copies out the IntPtr. This line is reached only when no exception
                // was reported.
                return *(System.IntPtr*)Il2CppInterop.Runtime.IL2CPP.il2cpp_object_unbox(__returned);
            }
            
            /// <summary>
            /// Forwards to this class's native static Constructor.
            /// </summary>
            [global::Il2CppInterop.Common.Attributes.CallerCount(0)]
            [global::Il2CppInterop.Common.Attributes.CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2134963, XrefRangeEnd = 2134973, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public static unsafe void Constructor()
            {
                var __exception = System.IntPtr.Zero;
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Constructor_Public_Static_Void_0, System.IntPtr.Zero, null, ref __exception);
                Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(__exception);
            }
            
            /// <summary>
            /// Forwards to this class's native static Initialize.
            /// </summary>
            [global::Il2CppInterop.Common.Attributes.CallerCount(7)]
            [global::Il2CppInterop.Common.Attributes.CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public static unsafe void Initialize()
            {
                var __exception = System.IntPtr.Zero;
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Public_Static_Void_0, System.IntPtr.Zero, null, ref __exception);
                Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(__exception);
            }
            
            /// <summary>
            /// Wraps an existing native object pointer.
            /// </summary>
            public OnUpdateBurstDirectCall(System.IntPtr pointer) : base(pointer) {}
            /// <summary>
            /// Reads the native static Pointer field anew on each access; no value is cached.
            /// </summary>
            public static nint Pointer { get { unsafe { var __result = default(nint); IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_Pointer, &__result); return __result; } } }
            /// <summary>
            /// Reads DeferredCompilation anew on each access, as a pointer-sized integer.
            /// </summary>
            public static nint DeferredCompilation { get { unsafe { var __result = default(nint); IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_DeferredCompilation, &__result); return __result; } } }
        }
    }
}
