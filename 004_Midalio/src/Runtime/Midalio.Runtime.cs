/*
 * Exposes a native class to managed code through Il2CppInterop: a set of static getters that each
 * return an Il2CppSystem.Type, plus one static method that returns a list of such types. Every
 * public member takes the same path. It passes a method pointer, resolved once in the static
 * constructor, to il2cpp_runtime_invoke with no instance and no arguments. It then rethrows any
 * native exception and either wraps the returned pointer as a managed proxy or returns null when
 * the pointer is zero. The readonly pointer fields are the only shared state, and only the static
 * constructor writes them. C# runs that constructor before any member can read a field, so callers
 * need no setup call.
 */
using System;
using System.Buffers.Binary;
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Runtime;
using Il2CppInterop.Runtime.InteropTypes;
using Il2CppInterop.Runtime.InteropTypes.Arrays;
using Il2CppInterop.Runtime.Attributes;
namespace Midalio.Runtime
{
    /// <summary>
    /// Abstract managed proxy for the native class that the static constructor looks up. It
    /// declares no instance members of its own, so it is used through its static getters and
    /// GetMidalioRuntimeSystemTypes. Deriving from Il2CppSystem.Object lets a native pointer to
    /// this class be wrapped as a managed object.
    /// </summary>
    public abstract class TypeCollection_Midalio : Il2CppSystem.Object
    {
        /// <summary>
        /// Native method handle for the MidalioSystemsBootstrap getter. Each pointer field in this
        /// class pairs with exactly one public member of matching name, and nothing but the static
        /// constructor assigns them.
        /// </summary>
        private static readonly IntPtr NativeMethodInfoPtr_get_MidalioSystemsBootstrap_Public_Static_get_Type_0;

        /// <summary>
        /// Handle for the MidalioAnimationSystemGroup getter, assigned from the token directly
        /// after the one used for MidalioSystemsBootstrap.
        /// </summary>
        private static readonly IntPtr NativeMethodInfoPtr_get_MidalioAnimationSystemGroup_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_MidalioDeformationSystemGroup_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_AnimatorControllerSystem_AnimatorControllerQuery_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_FillAnimationsFromControllerSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_AnimationProcessSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_AnimationApplicationSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_AnimationCullingSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_MidalioAnimationInjectionSystemGroup_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_AnimationCullingContextUpdateSystem_Public_Static_get_Type_0;

        /// <summary>
        /// The IK-related handles from here through OverrideTransformIKSystem follow the same
        /// one-field-per-getter pattern, each with the next token in sequence.
        /// </summary>
        private static readonly IntPtr NativeMethodInfoPtr_get_FABRIKSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_TwoBoneIKSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_AimIKSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_OverrideTransformIKSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_LocalSpaceConstraintToBoneSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_MidalioAttachToBoneSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_ScriptedAnimatorUpdateSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_MeshDeformationSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_SkinnedMeshPreparationSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_GPUAnimationPreparationSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_GPUAttachmentsUpdateSystem_Public_Static_get_Type_0;

        private static readonly IntPtr NativeMethodInfoPtr_get_GPUAnimationSystem_Public_Static_get_Type_0;

        /// <summary>
        /// Handle for GetMidalioRuntimeSystemTypes, the only member here that returns a collection
        /// rather than a single Type. It gets the last token in the sequence.
        /// </summary>
        private static readonly IntPtr NativeMethodInfoPtr_GetMidalioRuntimeSystemTypes_Public_Static_List_1_Type_0;

        /// <summary>
        /// Returns the native Type for MidalioSystemsBootstrap by calling the native getter. The
        /// steps below are repeated unchanged in every other getter; only the handle that is passed
        /// in differs.
        /// </summary>
        public unsafe static Il2CppSystem.Type MidalioSystemsBootstrap
        {
            // These attributes carry cross-reference metadata for Il2CppInterop tooling. The
            // getter body never reads them, so they do not change what the call returns.
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142726, XrefRangeEnd = 2142736, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                // The native runtime writes the pointer of any thrown exception into this slot.
                // Starting it at zero means a call that does not throw leaves it zero.
                IntPtr exc = default(IntPtr);
                // The native getter takes no parameters, so a null argument array is passed.
                // Giving a native method that expects arguments a null array here would be
                // undefined.
                IntPtr* param = null;
                // IntPtr.Zero is passed as the instance because the native getter is static. The
                // returned pointer refers to a native Type object, or is zero.
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_MidalioSystemsBootstrap_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                // This must run before ret is used: if the native getter threw, ret is not a valid
                // result. This call turns the native exception into a managed throw, so the wrap
                // step is never reached in that case.
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                // A zero pointer becomes null rather than an empty wrapper. Any other value is
                // passed to Il2CppObjectPool, which yields a Il2CppSystem.Type proxy over that
                // native object.
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Same invoke, rethrow and wrap steps as MidalioSystemsBootstrap, using the handle
        /// resolved from token 100665471. The CallerCount differs from its neighbours, but that
        /// value is metadata only.
        /// </summary>
        public unsafe static Il2CppSystem.Type MidalioAnimationSystemGroup
        {
            [CallerCount(1)]
            [CachedScanResults(RefRangeStart = 2142746, RefRangeEnd = 2142747, XrefRangeStart = 2142736, XrefRangeEnd = 2142746, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                // If this field held the wrong handle, the call would run a different native
                // method and return its Type without any error, so field and getter must stay
                // paired.
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_MidalioAnimationSystemGroup_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for MidalioDeformationSystemGroup, with the handle resolved from
        /// token 100665472. Null only when the native getter returns a zero pointer.
        /// </summary>
        public unsafe static Il2CppSystem.Type MidalioDeformationSystemGroup
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142747, XrefRangeEnd = 2142757, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_MidalioDeformationSystemGroup_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for AnimatorControllerSystem_AnimatorControllerQuery. The name
        /// is kept exactly as it stands, because the field name below must pair with this getter.
        /// </summary>
        public unsafe static Il2CppSystem.Type AnimatorControllerSystem_AnimatorControllerQuery
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142757, XrefRangeEnd = 2142767, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_AnimatorControllerSystem_AnimatorControllerQuery_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for FillAnimationsFromControllerSystem, using the handle from
        /// token 100665474.
        /// </summary>
        public unsafe static Il2CppSystem.Type FillAnimationsFromControllerSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142767, XrefRangeEnd = 2142777, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_FillAnimationsFromControllerSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for AnimationProcessSystem, using the handle from token
        /// 100665475.
        /// </summary>
        public unsafe static Il2CppSystem.Type AnimationProcessSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142777, XrefRangeEnd = 2142787, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_AnimationProcessSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for AnimationApplicationSystem, using the handle from token
        /// 100665476.
        /// </summary>
        public unsafe static Il2CppSystem.Type AnimationApplicationSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142787, XrefRangeEnd = 2142797, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_AnimationApplicationSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for AnimationCullingSystem, using the handle from token
        /// 100665477.
        /// </summary>
        public unsafe static Il2CppSystem.Type AnimationCullingSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142797, XrefRangeEnd = 2142807, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_AnimationCullingSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for MidalioAnimationInjectionSystemGroup, using the handle from
        /// token 100665478.
        /// </summary>
        public unsafe static Il2CppSystem.Type MidalioAnimationInjectionSystemGroup
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142807, XrefRangeEnd = 2142817, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_MidalioAnimationInjectionSystemGroup_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for AnimationCullingContextUpdateSystem, using the handle from
        /// token 100665479.
        /// </summary>
        public unsafe static Il2CppSystem.Type AnimationCullingContextUpdateSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142817, XrefRangeEnd = 2142827, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_AnimationCullingContextUpdateSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for FABRIKSystem, using the handle from token 100665480.
        /// </summary>
        public unsafe static Il2CppSystem.Type FABRIKSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142827, XrefRangeEnd = 2142837, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_FABRIKSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for TwoBoneIKSystem, using the handle from token 100665481.
        /// </summary>
        public unsafe static Il2CppSystem.Type TwoBoneIKSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142837, XrefRangeEnd = 2142847, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_TwoBoneIKSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for AimIKSystem, using the handle from token 100665482.
        /// </summary>
        public unsafe static Il2CppSystem.Type AimIKSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142847, XrefRangeEnd = 2142857, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_AimIKSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for OverrideTransformIKSystem, using the handle from token
        /// 100665483.
        /// </summary>
        public unsafe static Il2CppSystem.Type OverrideTransformIKSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142857, XrefRangeEnd = 2142867, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_OverrideTransformIKSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for LocalSpaceConstraintToBoneSystem, using the handle from
        /// token 100665484.
        /// </summary>
        public unsafe static Il2CppSystem.Type LocalSpaceConstraintToBoneSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142867, XrefRangeEnd = 2142877, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_LocalSpaceConstraintToBoneSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for MidalioAttachToBoneSystem, using the handle from token
        /// 100665485. Its CallerCount of 2 is metadata only; the body matches every other getter.
        /// </summary>
        public unsafe static Il2CppSystem.Type MidalioAttachToBoneSystem
        {
            [CallerCount(2)]
            [CachedScanResults(RefRangeStart = 2142887, RefRangeEnd = 2142889, XrefRangeStart = 2142877, XrefRangeEnd = 2142887, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_MidalioAttachToBoneSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for ScriptedAnimatorUpdateSystem, using the handle from token
        /// 100665486.
        /// </summary>
        public unsafe static Il2CppSystem.Type ScriptedAnimatorUpdateSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142889, XrefRangeEnd = 2142899, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_ScriptedAnimatorUpdateSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for MeshDeformationSystem, using the handle from token
        /// 100665487.
        /// </summary>
        public unsafe static Il2CppSystem.Type MeshDeformationSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142899, XrefRangeEnd = 2142909, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_MeshDeformationSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for SkinnedMeshPreparationSystem, using the handle from token
        /// 100665488.
        /// </summary>
        public unsafe static Il2CppSystem.Type SkinnedMeshPreparationSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142909, XrefRangeEnd = 2142919, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_SkinnedMeshPreparationSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for GPUAnimationPreparationSystem, using the handle from token
        /// 100665489.
        /// </summary>
        public unsafe static Il2CppSystem.Type GPUAnimationPreparationSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142919, XrefRangeEnd = 2142929, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_GPUAnimationPreparationSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for GPUAttachmentsUpdateSystem, using the handle from token
        /// 100665490.
        /// </summary>
        public unsafe static Il2CppSystem.Type GPUAttachmentsUpdateSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142929, XrefRangeEnd = 2142939, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_GPUAttachmentsUpdateSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Returns the native Type for GPUAnimationSystem, the last single-Type getter, using the
        /// handle from token 100665491.
        /// </summary>
        public unsafe static Il2CppSystem.Type GPUAnimationSystem
        {
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2142939, XrefRangeEnd = 2142949, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
            get
            {
                IntPtr exc = default(IntPtr);
                IntPtr* param = null;
                IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_get_GPUAnimationSystem_Public_Static_get_Type_0, IntPtr.Zero, (void**)param, ref exc);
                Il2CppException.RaiseExceptionIfNecessary(exc);
                IntPtr ptr = ret;
                return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Type>(ptr) : null;
            }
        }

        /// <summary>
        /// Calls the native static method for the list of system types and wraps the result. The
        /// wrapper refers to the native list itself, not a managed copy, so changes made through it
        /// act on that native object. Whether successive calls return the same list is decided on
        /// the native side.
        /// </summary>
        [CallerCount(2)]
        [CachedScanResults(RefRangeStart = 2143263, RefRangeEnd = 2143265, XrefRangeStart = 2142949, XrefRangeEnd = 2143263, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
        public unsafe static Il2CppSystem.Collections.Generic.List<Il2CppSystem.Type> GetMidalioRuntimeSystemTypes()
        {
            IntPtr exc = default(IntPtr);
            IntPtr* param = null;
            // Same zero-instance, null-argument call as the getters. The only difference is the
            // handle and the proxy type used for the result.
            IntPtr ret = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetMidalioRuntimeSystemTypes_Public_Static_List_1_Type_0, IntPtr.Zero, (void**)param, ref exc);
            // A native throw surfaces here as a managed exception before the result pointer is
            // examined.
            Il2CppException.RaiseExceptionIfNecessary(exc);
            IntPtr ptr = ret;
            // Example: a zero pointer returns null, not an empty list. Any other value is wrapped
            // as an Il2CppSystem List of Il2CppSystem.Type, so callers must handle both null and
            // an empty list.
            return (ptr != IntPtr.Zero) ? Il2CppObjectPool.Get<Il2CppSystem.Collections.Generic.List<Il2CppSystem.Type>>(ptr) : null;
        }

        /// <summary>
        /// Wraps an existing native object at the given pointer. Il2CppObjectPool uses this path to
        /// build proxies, and since the class is abstract it cannot be created directly with new.
        /// </summary>
        public TypeCollection_Midalio(IntPtr pointer) : base(pointer)
        {
        }

        /// <summary>
        /// The static constructor runs before any getter or GetMidalioRuntimeSystemTypes can read a
        /// method pointer, so every readonly field below holds its resolved value by the time any
        /// of them is used. The class is found by assembly file name, namespace and type name, so
        /// these three strings must match the compiled game build exactly.
        /// </summary>
        static TypeCollection_Midalio()
        {
            // The class pointer is stored in the shared per-type store, so other Il2CppInterop
            // code that resolves this proxy type finds the same native class. If the lookup fails,
            // the token lookups below have no valid class to search.
            Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio.Runtime", "TypeCollection_Midalio");
            // Runs the native class's own static initialisation before any of its methods can be
            // invoked through the handles. Calling the getters first would run them against an
            // uninitialised native class.
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr);
            // Each getter's native method is looked up by its metadata token in the resolved
            // class. The tokens follow the order the members are declared in, one per getter and
            // the last one for GetMidalioRuntimeSystemTypes. If a member is added, removed or
            // reordered in the native assembly, every later token shifts, and a field would then
            // point at the wrong method.
            NativeMethodInfoPtr_get_MidalioSystemsBootstrap_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665470);
            // The token for the MidalioAnimationSystemGroup handle is one past the
            // MidalioSystemsBootstrap token. Each following line adds one, matching the order in
            // which the fields are declared.
            NativeMethodInfoPtr_get_MidalioAnimationSystemGroup_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665471);
            NativeMethodInfoPtr_get_MidalioDeformationSystemGroup_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665472);
            NativeMethodInfoPtr_get_AnimatorControllerSystem_AnimatorControllerQuery_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665473);
            NativeMethodInfoPtr_get_FillAnimationsFromControllerSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665474);
            NativeMethodInfoPtr_get_AnimationProcessSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665475);
            NativeMethodInfoPtr_get_AnimationApplicationSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665476);
            NativeMethodInfoPtr_get_AnimationCullingSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665477);
            NativeMethodInfoPtr_get_MidalioAnimationInjectionSystemGroup_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665478);
            NativeMethodInfoPtr_get_AnimationCullingContextUpdateSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665479);
            // The FABRIKSystem token, 100665480, is ten past the first token, 100665470, because
            // it is the eleventh field in declaration order.
            NativeMethodInfoPtr_get_FABRIKSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665480);
            NativeMethodInfoPtr_get_TwoBoneIKSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665481);
            NativeMethodInfoPtr_get_AimIKSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665482);
            NativeMethodInfoPtr_get_OverrideTransformIKSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665483);
            NativeMethodInfoPtr_get_LocalSpaceConstraintToBoneSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665484);
            // The MidalioAttachToBoneSystem handle, from token 100665485, is the one the getter
            // with CallerCount 2 uses.
            NativeMethodInfoPtr_get_MidalioAttachToBoneSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665485);
            NativeMethodInfoPtr_get_ScriptedAnimatorUpdateSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665486);
            NativeMethodInfoPtr_get_MeshDeformationSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665487);
            NativeMethodInfoPtr_get_SkinnedMeshPreparationSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665488);
            NativeMethodInfoPtr_get_GPUAnimationPreparationSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665489);
            NativeMethodInfoPtr_get_GPUAttachmentsUpdateSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665490);
            // The GPUAnimationSystem handle from token 100665491 is the last getter's handle,
            // which makes twenty-two getter tokens in total, 100665470 through 100665491.
            NativeMethodInfoPtr_get_GPUAnimationSystem_Public_Static_get_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665491);
            // The final token, 100665492, belongs to the list-returning method rather than a
            // getter. Assigning it to any other field would send that field's member to the list
            // method.
            NativeMethodInfoPtr_GetMidalioRuntimeSystemTypes_Public_Static_List_1_Type_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeCollection_Midalio>.NativeClassPtr, 100665492);
        }
    }
}
