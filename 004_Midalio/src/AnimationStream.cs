/*
 * Mirrors a native IL2CPP value type from Midalio.Runtime.dll so managed code can read and write
 * its four fields at their native byte offsets. When the type is first used, its static
 * constructor finds the native class and registers it with Il2CppInterop's class-pointer store. It
 * then forces the runtime's class initialiser and caches one field-info pointer per field and one
 * method-info pointer per native method. The struct itself defines no wrapper methods around those
 * handles, so the cached pointers are what any call through the IL2CPP runtime would start from.
 */
using System;
using System.Runtime.InteropServices;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Runtime;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;

#nullable enable
namespace Midalio
{
    /// <summary>
    /// Explicit layout pins each field to the byte offset the native struct uses, so native memory
    /// can be read as this struct; changing an offset would make reads land in the wrong field.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct AnimationStream
    {
        /// <summary>
        /// Field-info handles looked up by name in the static constructor; each string there must
        /// match the native field name exactly.
        /// </summary>
        private static readonly IntPtr NativeFieldInfoPtr_rigBoneProps;
        private static readonly IntPtr NativeFieldInfoPtr_runtimeData;
        private static readonly IntPtr NativeFieldInfoPtr_rigBlob;
        private static readonly IntPtr NativeFieldInfoPtr_worldPoseDirtyFlags;
        /// <summary>
        /// Method-info handles, one per native method, each filled from a metadata token; the long
        /// names record visibility, return type and parameter types.
        /// </summary>
        private static readonly IntPtr NativeMethodInfoPtr_Create_Public_Static_AnimationStream_RuntimeAnimationData_Entity_byref_RigDefinitionComponent_0;
        private static readonly IntPtr NativeMethodInfoPtr_Dispose_Public_Virtual_Final_New_Void_0;
        private static readonly IntPtr NativeMethodInfoPtr_GetLocalPose_Public_BoneTransform_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_GetLocalPosition_Public_float3_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_GetLocalRotation_Public_quaternion_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_GetWorldPose_Public_BoneTransform_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_GetWorldPosition_Public_float3_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_GetWorldRotation_Public_quaternion_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_GetParentBoneWorldPose_Private_BoneTransform_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_SetWorldPose_Public_Void_Int32_byref_BoneTransform_0;
        private static readonly IntPtr NativeMethodInfoPtr_SetWorldPosition_Public_Void_Int32_float3_0;
        private static readonly IntPtr NativeMethodInfoPtr_SetWorldRotation_Public_Void_Int32_quaternion_0;
        private static readonly IntPtr NativeMethodInfoPtr_SetLocalPose_Public_Void_Int32_byref_BoneTransform_0;
        private static readonly IntPtr NativeMethodInfoPtr_SetLocalPosition_Public_Void_Int32_float3_0;
        private static readonly IntPtr NativeMethodInfoPtr_SetLocalRotation_Public_Void_Int32_quaternion_0;
        private static readonly IntPtr NativeMethodInfoPtr_MarkChildrenWorldPosesAsDirty_Private_Void_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_RebuildOutdatedBonePoses_Private_Void_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_GetAnimationTransformFlagsRO_Public_AnimationTransformFlags_0;
        private static readonly IntPtr NativeMethodInfoPtr_GetAnimationTransformFlagsRW_Public_AnimationTransformFlags_0;

        /// <summary>
        /// Can occupy at most 16 bytes, from 0 up to where runtimeData starts.
        /// </summary>
        [FieldOffset(0)]
        public RuntimeAnimationData.AnimatedEntityBoneDataProps rigBoneProps;

        /// <summary>
        /// Has at most 48 bytes, from offset 16 up to the rigBlob offset of 64.
        /// </summary>
        [FieldOffset(16)]
        public RuntimeAnimationData runtimeData;

        /// <summary>
        /// Gets the 8 bytes between offsets 64 and 72.
        /// </summary>
        [FieldOffset(64)]
        public BlobAssetReference<RigDefinitionBlob> rigBlob;

        /// <summary>
        /// Last field, so no later offset bounds its size.
        /// </summary>
        [FieldOffset(72)]
        public NativeBitArray worldPoseDirtyFlags;

        /// <summary>
        /// The order matters: the class pointer must exist and be registered and initialised before
        /// any field or method can be looked up on it.
        /// </summary>
        static AnimationStream()
        {
            // Assembly, namespace and class names must match the native metadata exactly; every
            // lookup below uses the returned class pointer.
            IntPtr classPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "AnimationStream");
            // Registering the pointer lets Il2CppInterop map this managed type to its native
            // class.
            Il2CppClassPointerStore<AnimationStream>.NativeClassPtr = classPtr;
            // Runs the native class initialiser, so the class is set up before its members are
            // resolved.
            IL2CPP.il2cpp_runtime_class_init(classPtr);

            NativeFieldInfoPtr_rigBoneProps = IL2CPP.GetIl2CppField(classPtr, "rigBoneProps");
            NativeFieldInfoPtr_runtimeData = IL2CPP.GetIl2CppField(classPtr, "runtimeData");
            NativeFieldInfoPtr_rigBlob = IL2CPP.GetIl2CppField(classPtr, "rigBlob");
            NativeFieldInfoPtr_worldPoseDirtyFlags = IL2CPP.GetIl2CppField(classPtr, "worldPoseDirtyFlags");

            // Methods are resolved by token rather than by name; the tokens here run consecutively
            // from 100663977 to 100663995, and each token must stay paired with its pointer or a
            // call would reach a different method.
            NativeMethodInfoPtr_Create_Public_Static_AnimationStream_RuntimeAnimationData_Entity_byref_RigDefinitionComponent_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663977);
            NativeMethodInfoPtr_Dispose_Public_Virtual_Final_New_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663978);
            NativeMethodInfoPtr_GetLocalPose_Public_BoneTransform_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663979);
            NativeMethodInfoPtr_GetLocalPosition_Public_float3_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663980);
            NativeMethodInfoPtr_GetLocalRotation_Public_quaternion_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663981);
            NativeMethodInfoPtr_GetWorldPose_Public_BoneTransform_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663982);
            NativeMethodInfoPtr_GetWorldPosition_Public_float3_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663983);
            NativeMethodInfoPtr_GetWorldRotation_Public_quaternion_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663984);
            NativeMethodInfoPtr_GetParentBoneWorldPose_Private_BoneTransform_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663985);
            NativeMethodInfoPtr_SetWorldPose_Public_Void_Int32_byref_BoneTransform_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663986);
            NativeMethodInfoPtr_SetWorldPosition_Public_Void_Int32_float3_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663987);
            NativeMethodInfoPtr_SetWorldRotation_Public_Void_Int32_quaternion_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663988);
            NativeMethodInfoPtr_SetLocalPose_Public_Void_Int32_byref_BoneTransform_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663989);
            NativeMethodInfoPtr_SetLocalPosition_Public_Void_Int32_float3_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663990);
            NativeMethodInfoPtr_SetLocalRotation_Public_Void_Int32_quaternion_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663991);
            NativeMethodInfoPtr_MarkChildrenWorldPosesAsDirty_Private_Void_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663992);
            NativeMethodInfoPtr_RebuildOutdatedBonePoses_Private_Void_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663993);
            NativeMethodInfoPtr_GetAnimationTransformFlagsRO_Public_AnimationTransformFlags_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663994);
            NativeMethodInfoPtr_GetAnimationTransformFlagsRW_Public_AnimationTransformFlags_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663995);
        }
    }
}
#pragma warning restore 0067
