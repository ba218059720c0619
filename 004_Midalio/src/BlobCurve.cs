/*
 * Binds a managed type to the native abstract class BlobCurve, for which only static method
 * handles are cached. Its static constructor finds the class in Midalio.Runtime.dll, registers and
 * initialises it, and then caches five method handles by token. Its one constructor wraps an
 * existing native object pointer.
 */
using System;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Runtime;
using Unity.Burst.Intrinsics;
using Unity.Mathematics;
using Unity.Transforms;
using Unity.Burst.CompilerServices;
using Unity.Entities;
using static Unity.Mathematics.math;

#nullable enable
namespace Midalio
{
    public abstract unsafe class BlobCurve : Il2CppSystem.Object
    {
        private static readonly IntPtr NativeMethodInfoPtr_EvaluateBezierCurve_Public_Static_Single_KeyFrame_KeyFrame_Single_0;
        /// <summary>
        /// The two SampleAnimationCurve handles share a name and differ only in parameter types, so
        /// the token alone decides which overload each one holds.
        /// </summary>
        private static readonly IntPtr NativeMethodInfoPtr_SampleAnimationCurve_Public_Static_Single_byref_BlobArray_1_KeyFrame_Single_0;
        private static readonly IntPtr NativeMethodInfoPtr_SampleAnimationCurve_Public_Static_Single_byref_TrackSet_Int32_Single_0;
        private static readonly IntPtr NativeMethodInfoPtr_SampleAnimationCurveBinarySearch_Public_Static_Single_byref_ReadOnlySpan_1_KeyFrame_Single_0;
        private static readonly IntPtr NativeMethodInfoPtr_SampleAnimationCurveLinearSearch_Public_Static_Single_byref_ReadOnlySpan_1_KeyFrame_Single_0;

        static BlobCurve()
        {
            IntPtr classPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "BlobCurve");
            Il2CppClassPointerStore<BlobCurve>.NativeClassPtr = classPtr;
            IL2CPP.il2cpp_runtime_class_init(classPtr);

            // Tokens 100664010 to 100664014 map one to one onto the five handles, in declaration
            // order.
            NativeMethodInfoPtr_EvaluateBezierCurve_Public_Static_Single_KeyFrame_KeyFrame_Single_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664010);
            NativeMethodInfoPtr_SampleAnimationCurve_Public_Static_Single_byref_BlobArray_1_KeyFrame_Single_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664011);
            NativeMethodInfoPtr_SampleAnimationCurve_Public_Static_Single_byref_TrackSet_Int32_Single_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664012);
            NativeMethodInfoPtr_SampleAnimationCurveBinarySearch_Public_Static_Single_byref_ReadOnlySpan_1_KeyFrame_Single_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664013);
            NativeMethodInfoPtr_SampleAnimationCurveLinearSearch_Public_Static_Single_byref_ReadOnlySpan_1_KeyFrame_Single_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664014);
        }

        /// <summary>
        /// Passes the native pointer to the base class unchanged, so the caller must supply a
        /// pointer to a native object of this class.
        /// </summary>
        public BlobCurve(IntPtr pointer) : base(pointer)
        {
        }
    }
}
#pragma warning restore 0067
