/*
 * Exposes the native IL2CPP class IKCommon from Midalio.Runtime.dll to managed code as an abstract
 * wrapper over Il2CppSystem.Object. The static constructor finds the native class pointer, runs
 * the native class initializer, and caches the method infos of two static methods by their
 * metadata tokens. Instances come only from an existing native pointer.
 */
using Unity.Entities;
using Unity.Mathematics;
using System;
using Unity.Collections.LowLevel;
using Unity.Collections;
using Il2CppInterop.Common;
using Il2CppInterop.Common.XrefScans;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Injection;
using Il2CppInterop.Runtime.InteropTypes;
using Il2CppInterop.Runtime.InteropTypes.Arrays;
using Il2CppInterop.Runtime.Runtime;

namespace Midalio
{
    public abstract class IKCommon : Il2CppSystem.Object
    {
        private static readonly nint NativeMethodInfoPtr_GetEntityWorldTransform_Public_Static_Void_Entity_byref_BoneTransform_byref_RuntimeAnimationData_ComponentLookup_1_LocalTransform_ComponentLookup_1_Parent_ComponentLookup_1_AnimatorEntityRefComponent_0;

        private static readonly nint NativeMethodInfoPtr_GetRigRelativeEntityPose_Public_Static_BoneTransform_Entity_Entity_BoneTransform_byref_RuntimeAnimationData_ComponentLookup_1_LocalTransform_ComponentLookup_1_Parent_ComponentLookup_1_AnimatorEntityRefComponent_0;

        /// <summary>
        /// Runs once before the type is first used. The class pointer must be stored first, because
        /// both token lookups read it.
        /// </summary>
        static IKCommon()
        {
            Il2CppClassPointerStore<IKCommon>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "IKCommon");
            // Running the native class initializer first makes the class's static state ready
            // before any of its methods is reached.
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<IKCommon>.NativeClassPtr);
            NativeMethodInfoPtr_GetEntityWorldTransform_Public_Static_Void_Entity_byref_BoneTransform_byref_RuntimeAnimationData_ComponentLookup_1_LocalTransform_ComponentLookup_1_Parent_ComponentLookup_1_AnimatorEntityRefComponent_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<IKCommon>.NativeClassPtr, 100665234);
            NativeMethodInfoPtr_GetRigRelativeEntityPose_Public_Static_BoneTransform_Entity_Entity_BoneTransform_byref_RuntimeAnimationData_ComponentLookup_1_LocalTransform_ComponentLookup_1_Parent_ComponentLookup_1_AnimatorEntityRefComponent_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<IKCommon>.NativeClassPtr, 100665235);
        }

        /// <summary>
        /// Wraps an object that already exists on the native side. No native constructor is run
        /// here.
        /// </summary>
        public IKCommon(
#pragma warning disable CS0618
            System.IntPtr pointer) : base(pointer)
#pragma warning restore CS0618
        {
        }
    }
}
