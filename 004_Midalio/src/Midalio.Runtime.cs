/*
 * Mirrors native IL2CPP types so managed code can read their data and call their static methods
 * through the IL2CPP runtime API. KeyFrame and AnimationEventBlob copy the native field layout
 * byte for byte with explicit offsets, so their values can be read straight out of native memory.
 * The nested classes of AnimationApplicationSystem resolve native class, field and method handles
 * once, in their static constructors. Each wrapper method then passes its cached handle to
 * il2cpp_runtime_invoke and turns any native exception into a managed one. Every static
 * constructor shown stores the class pointer before it looks up fields or methods, because each
 * lookup reads that pointer back from Il2CppClassPointerStore.
 */
using Midalio;
using System;
using System.Runtime.InteropServices;
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.InteropTypes;
using Il2CppInterop.Runtime.InteropTypes.Fields;
using Il2CppInterop.Runtime.Runtime;
using Il2CppInterop.Runtime.Injection;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Collections;
using Unity.Transforms;

namespace Midalio
{
    /// <summary>
    /// Four consecutive 4-byte floats make 16 bytes in total. The offsets are fixed explicitly so
    /// the runtime cannot reorder fields, and the managed layout stays identical to the native one
    /// when a value is copied from native memory.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct KeyFrame
    {
        // Fields

        private static readonly nint NativeFieldInfoPtr_v;

        /// <summary>
        /// Holds the native metadata handle for the inTan field, not the field's value; the static
        /// constructor fills it in by name.
        /// </summary>
        private static readonly nint NativeFieldInfoPtr_inTan;

        private static readonly nint NativeFieldInfoPtr_outTan;

        /// <summary>
        /// Holds the native metadata handle for the time field; like the other handles, it is set
        /// only once, in the static constructor.
        /// </summary>
        private static readonly nint NativeFieldInfoPtr_time;

        /// <summary>
        /// v takes bytes 0 to 3. Any offset changed here must still match the native layout, or
        /// reads from native memory return the bytes of a neighbouring field.
        /// </summary>
        [FieldOffset(0)]
        public float v;

        /// <summary>
        /// inTan takes bytes 4 to 7, directly after v.
        /// </summary>
        [FieldOffset(4)]
        public float inTan;

        /// <summary>
        /// outTan takes bytes 8 to 11.
        /// </summary>
        [FieldOffset(8)]
        public float outTan;

        /// <summary>
        /// time takes bytes 12 to 15, which closes the 16-byte struct.
        /// </summary>
        [FieldOffset(12)]
        public float time;
        /// <summary>
        /// Runs once, before the first access to a static member of KeyFrame. It registers the
        /// native class, initialises it and caches one field handle per managed field.
        /// </summary>
        static KeyFrame()
        {
            // Finds the class by assembly file name, namespace and type name, and stores it. This
            // must come first, since every GetIl2CppField call below reads the stored pointer
            // back.
            Il2CppInterop.Runtime.Il2CppClassPointerStore<KeyFrame>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "KeyFrame");
            // Runs the native class's own static initialisation before any of its field handles
            // are used.
            Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppInterop.Runtime.Il2CppClassPointerStore<KeyFrame>.NativeClassPtr);
            // Each field is looked up by its exact native name on the class just stored, so a
            // renamed native field needs the matching string changed here.
            KeyFrame.NativeFieldInfoPtr_v = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<KeyFrame>.NativeClassPtr, "v");
            KeyFrame.NativeFieldInfoPtr_inTan = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<KeyFrame>.NativeClassPtr, "inTan");
            KeyFrame.NativeFieldInfoPtr_outTan = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<KeyFrame>.NativeClassPtr, "outTan");
            KeyFrame.NativeFieldInfoPtr_time = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<KeyFrame>.NativeClassPtr, "time");
        }
    }
    public partial struct AnimationApplicationSystem
    {
        public sealed partial class MulticastDelegateNPublicSealedVoInInVoObsestBe1 : Il2CppSystem.MulticastDelegate
        {
            /// <summary>
            /// Wraps a managed Action&lt;nint, nint&gt; in a native delegate of this type through
            /// DelegateSupport. This lets managed code be passed wherever the native side expects
            /// this delegate signature.
            /// </summary>
            public static implicit operator AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe1(System.Action<nint, nint> d)
            {
                return Il2CppInterop.Runtime.DelegateSupport.ConvertDelegate<AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe1>((System.Delegate)d);
            }

            /// <summary>
            /// Combines the two delegates on the native side, as += does for managed delegates.
            /// Native Combine returns the base Delegate type, so the result is cast back to this
            /// wrapper type.
            /// </summary>
            public static AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe1 operator +(AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe1 a, AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe1 b)
            {
                return ((Il2CppInterop.Runtime.InteropTypes.Il2CppObjectBase)Il2CppSystem.Delegate.Combine((Il2CppSystem.Delegate)a, (Il2CppSystem.Delegate)b)).Cast<AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe1>();
            }

            /// <summary>
            /// Removes b's invocation list from a on the native side, as -= does for managed
            /// delegates.
            /// </summary>
            public static AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe1 operator -(AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe1 a, AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe1 b)
            {
                Il2CppSystem.Delegate result = Il2CppSystem.Delegate.Remove((Il2CppSystem.Delegate)a, (Il2CppSystem.Delegate)b);
                // Remove returns null when no handlers remain, for example after removing the only
                // one. The null check keeps Cast from being called on a null reference.
                return result == null ? null : ((Il2CppInterop.Runtime.InteropTypes.Il2CppObjectBase)result).Cast<AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe1>();
            }
        }
        /// <summary>
        /// Exposes the static members of the native nested type resolved below: two pointer-sized
        /// static fields and static methods that fetch or prepare a function pointer. The pointer
        /// constructor is the only instance member.
        /// </summary>
        [ObfuscatedName("Midalio.AnimationApplicationSystem+__codegen__OnUpdate_0000002D$BurstDirectCall")]
        public abstract class ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1 : Il2CppSystem.Object
        {
            // Fields

            private static readonly nint NativeFieldInfoPtr_Pointer;

            /// <summary>
            /// Handle for the native static field read by the DeferredCompilation property.
            /// </summary>
            private static readonly nint NativeFieldInfoPtr_DeferredCompilation;

            private static readonly nint NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;

            /// <summary>
            /// Handle for the static method that GetFunctionPointer invokes.
            /// </summary>
            private static readonly nint NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;

            /// <summary>
            /// Handle for the static method that the Constructor wrapper invokes.
            /// </summary>
            private static readonly nint NativeMethodInfoPtr_Constructor_Public_Static_Void_0;

            /// <summary>
            /// Handle for the static method that the Initialize wrapper invokes.
            /// </summary>
            private static readonly nint NativeMethodInfoPtr_Initialize_Public_Static_Void_0;

            private static readonly nint NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;
            /// <summary>
            /// Runs on the first access to a static member, so each wrapper method and property
            /// below sees resolved handles.
            /// </summary>
            static ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1()
            {
                // Looks up the nested type by name under AnimationApplicationSystem's stored class
                // pointer, so that outer type's pointer must already be registered when this runs.
                Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem>.NativeClassPtr, "__codegen__OnUpdate_0000002D$BurstDirectCall");
                // Initialises the native nested class, so its static fields hold their values
                // before the properties read them.
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1>.NativeClassPtr);
                // Field handles are found by name on the nested class that was just stored.
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1.NativeFieldInfoPtr_Pointer = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1>.NativeClassPtr, "Pointer");
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1.NativeFieldInfoPtr_DeferredCompilation = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1>.NativeClassPtr, "DeferredCompilation");
                // Method handles are resolved by metadata token rather than by name. Tokens belong
                // to one specific build of the native assembly's metadata, so a changed assembly
                // needs new tokens here.
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1.NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1>.NativeClassPtr, 100663607);
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1.NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1>.NativeClassPtr, 100663608);
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1.NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1>.NativeClassPtr, 100663609);
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1.NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1>.NativeClassPtr, 100663610);
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1.NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1>.NativeClassPtr, 100663612);
            }

            // Methods

            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2129865, XrefRangeEnd = 2129887, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public static unsafe nint GetFunctionPointer()
            {
                // The method takes no arguments, so a null argument array is passed.
                System.IntPtr* param = null;
                nint intPtr = default;
                // The instance is default because the method is static. intPtr receives the native
                // exception object, if one was thrown.
                var ret = IL2CPP.il2cpp_runtime_invoke(AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1.NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, default, (void**)param, ref intPtr);
                // Throws a managed exception when the native call failed, before the return value
                // is touched.
                Il2CppException.RaiseExceptionIfNecessary(intPtr);
                // The native return value arrives boxed. Unboxing gives a pointer to the raw nint
                // inside the box, and dereferencing it yields the value.
                return *(nint*)IL2CPP.il2cpp_object_unbox(ret);
            }
            /// <summary>
            /// Follows the same call pattern as GetFunctionPointer, but the native method returns
            /// nothing, so ret is not read.
            /// </summary>
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2129887, XrefRangeEnd = 2129897, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public static unsafe void Constructor()
            {
                System.IntPtr* param = null;
                nint intPtr = default;
                // Static call with no instance and no arguments. Only the exception slot matters
                // afterwards.
                var ret = IL2CPP.il2cpp_runtime_invoke(AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1.NativeMethodInfoPtr_Constructor_Public_Static_Void_0, default, (void**)param, ref intPtr);
                Il2CppException.RaiseExceptionIfNecessary(intPtr);

            }
            /// <summary>
            /// Calls the native static Initialize method with no arguments and the same exception
            /// handling. Its result is not used.
            /// </summary>
            [CallerCount(7)]
            [CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public static unsafe void Initialize()
            {
                System.IntPtr* param = null;
                nint intPtr = default;
                // Like the other static wrappers, it passes a zero instance pointer and an empty
                // argument list.
                var ret = IL2CPP.il2cpp_runtime_invoke(AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1.NativeMethodInfoPtr_Initialize_Public_Static_Void_0, default, (void**)param, ref intPtr);
                Il2CppException.RaiseExceptionIfNecessary(intPtr);

            }

            // Constructors

            public ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1(nint pointer)
                : base(pointer)
            {
                // Empty
            }

            // Properties

            public static unsafe nint Pointer
            {
                // Reads the native static field directly instead of calling a method. Using the
                // handle triggers the static constructor first, so the handle is already resolved.
                get
                {
                    nint value;
                    // The native API writes the field's bytes into the local through its address.
                    // The local must be exactly as large as the native field, here pointer-sized.
                    IL2CPP.il2cpp_field_static_get_value(AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1.NativeFieldInfoPtr_Pointer, &value);
                    return value;
                }
            }

            public static unsafe nint DeferredCompilation
            {
                // Works like the Pointer getter, but for the DeferredCompilation field.
                get
                {
                    nint value;
                    // Copies the static field's current native value into value, so each read
                    // returns a fresh value rather than a cached one.
                    IL2CPP.il2cpp_field_static_get_value(AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe1.NativeFieldInfoPtr_DeferredCompilation, &value);
                    return value;
                }
            }
        }

        /// <summary>
        /// Native delegate type taking two pointer-sized arguments and returning nothing, which is
        /// why an Action&lt;nint, nint&gt; can be converted into it.
        /// </summary>
        [ObfuscatedName("Midalio.AnimationApplicationSystem+__codegen__OnDestroy_0000002E$PostfixBurstDelegate")]
        public sealed class MulticastDelegateNPublicSealedVoInInVoObsestBe2 : Il2CppSystem.MulticastDelegate
        {
            // Fields

            private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;

            /// <summary>
            /// Handle for the delegate's native Invoke method, resolved together with the others.
            /// </summary>
            private static readonly nint NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0;

            private static readonly nint NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0;

            private static readonly nint NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;

            /// <summary>
            /// Only resolves the nested delegate type and its four method handles. The
            /// AnimationApplicationSystem class pointer must be stored before this runs.
            /// </summary>
            static MulticastDelegateNPublicSealedVoInInVoObsestBe2()
            {
                // Looks up the nested delegate type by name under the outer type's class pointer
                // and stores it for the token lookups below.
                Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem>.NativeClassPtr, "__codegen__OnDestroy_0000002E$PostfixBurstDelegate");
                // Handle for the native constructor that takes an object and an IntPtr.
                AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2.NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2>.NativeClassPtr, 100663613);
                AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2.NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2>.NativeClassPtr, 100663614);
                AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2.NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2>.NativeClassPtr, 100663615);
                // Handle used by EndInvoke below.
                AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2.NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2>.NativeClassPtr, 100663616);
            }

            // Methods

            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public unsafe void EndInvoke(Il2CppSystem.IAsyncResult a)
            {
                // Converts this wrapper to its native pointer before the argument array is built.
                // The same conversion runs again below to supply the call target.
                IL2CPP.Il2CppObjectBaseToPtrNotNull(this);
                // A one-element argument array on the stack holds the native pointer of a. The
                // native method reads its single parameter from slot 0.
                System.IntPtr* param = stackalloc System.IntPtr[]
                {
                    IL2CPP.Il2CppObjectBaseToPtr(a)
                };
                nint intPtr = default;
                // An instance call: the native pointer of this is passed as the target, and the
                // argument array carries the IAsyncResult.
                IL2CPP.il2cpp_runtime_invoke(AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2.NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, IL2CPP.Il2CppObjectBaseToPtrNotNull(this), (void**)param, ref intPtr);
                // Rethrows any native exception as a managed one. EndInvoke returns nothing
                // otherwise.
                Il2CppException.RaiseExceptionIfNecessary(intPtr);

            }

            // Constructors

            public MulticastDelegateNPublicSealedVoInInVoObsestBe2(nint pointer)
                : base(pointer)
            {
                // Empty
            }

            /// <summary>
            /// Converts a managed Action&lt;nint, nint&gt; into this native delegate type through
            /// DelegateSupport, in the same way as the first delegate wrapper.
            /// </summary>
            public static implicit operator AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2(System.Action<nint, nint> d)
            {
                return Il2CppInterop.Runtime.DelegateSupport.ConvertDelegate<AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2>((System.Delegate)d);
            }

            public static AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2 operator +(AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2 a, AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2 b)
            {
                // Native Combine returns the base Delegate type, so the combined result is cast
                // back to this wrapper.
                return ((Il2CppInterop.Runtime.InteropTypes.Il2CppObjectBase)Il2CppSystem.Delegate.Combine((Il2CppSystem.Delegate)a, (Il2CppSystem.Delegate)b)).Cast<AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2>();
            }

            public static AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2 operator -(AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2 a, AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2 b)
            {
                // Removing the last remaining handler makes native Remove return null.
                Il2CppSystem.Delegate result = Il2CppSystem.Delegate.Remove((Il2CppSystem.Delegate)a, (Il2CppSystem.Delegate)b);
                // Null is passed through unchanged; any other result is cast back to this wrapper
                // type.
                return result == null ? null : ((Il2CppInterop.Runtime.InteropTypes.Il2CppObjectBase)result).Cast<AnimationApplicationSystem.MulticastDelegateNPublicSealedVoInInVoObsestBe2>();
            }
        }
        /// <summary>
        /// Has the same shape as the first static wrapper class, but it is bound to a different
        /// native nested type and to its own method tokens.
        /// </summary>
        [ObfuscatedName("Midalio.AnimationApplicationSystem+__codegen__OnDestroy_0000002E$BurstDirectCall")]
        public abstract class ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2 : Il2CppSystem.Object
        {
            // Fields

            private static readonly nint NativeFieldInfoPtr_Pointer;

            /// <summary>
            /// Handle for the native static field behind this class's DeferredCompilation property.
            /// </summary>
            private static readonly nint NativeFieldInfoPtr_DeferredCompilation;

            private static readonly nint NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;

            private static readonly nint NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;

            private static readonly nint NativeMethodInfoPtr_Constructor_Public_Static_Void_0;

            private static readonly nint NativeMethodInfoPtr_Initialize_Public_Static_Void_0;

            private static readonly nint NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;

            /// <summary>
            /// Runs before the first static member access. It registers the nested type,
            /// initialises it, and then caches its field and method handles in that order.
            /// </summary>
            static ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2()
            {
                // Depends on AnimationApplicationSystem's class pointer already being stored,
                // because the nested type is found by name under it.
                Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem>.NativeClassPtr, "__codegen__OnDestroy_0000002E$BurstDirectCall");
                // Native class initialisation runs before the field handles are used by the
                // properties below.
                Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2>.NativeClassPtr);
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2.NativeFieldInfoPtr_Pointer = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2>.NativeClassPtr, "Pointer");
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2.NativeFieldInfoPtr_DeferredCompilation = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2>.NativeClassPtr, "DeferredCompilation");
                // The tokens are specific to this nested type and cannot be swapped with those of
                // the first static wrapper class.
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2.NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2>.NativeClassPtr, 100663617);
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2.NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2>.NativeClassPtr, 100663618);
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2.NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2>.NativeClassPtr, 100663619);
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2.NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2>.NativeClassPtr, 100663620);
                AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2.NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2>.NativeClassPtr, 100663622);
            }

            // Methods

            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2129951, XrefRangeEnd = 2129973, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public static unsafe nint GetFunctionPointer()
            {
                System.IntPtr* param = null;
                nint intPtr = default;
                // Passes the cached handle, no instance and no arguments. Native exceptions come
                // back through intPtr.
                var ret = IL2CPP.il2cpp_runtime_invoke(AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2.NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, default, (void**)param, ref intPtr);
                Il2CppException.RaiseExceptionIfNecessary(intPtr);
                // Unboxes the returned native object and reads the pointer-sized value stored
                // inside it.
                return *(nint*)IL2CPP.il2cpp_object_unbox(ret);
            }
            [CallerCount(0)]
            [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2129973, XrefRangeEnd = 2129983, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public static unsafe void Constructor()
            {
                System.IntPtr* param = null;
                nint intPtr = default;
                // The native method returns nothing, so only the exception check follows the call.
                var ret = IL2CPP.il2cpp_runtime_invoke(AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2.NativeMethodInfoPtr_Constructor_Public_Static_Void_0, default, (void**)param, ref intPtr);
                Il2CppException.RaiseExceptionIfNecessary(intPtr);

            }
            [CallerCount(7)]
            [CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
            public static unsafe void Initialize()
            {
                System.IntPtr* param = null;
                nint intPtr = default;
                // Invokes the native Initialize method with no arguments, then checks for a native
                // exception.
                var ret = IL2CPP.il2cpp_runtime_invoke(AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2.NativeMethodInfoPtr_Initialize_Public_Static_Void_0, default, (void**)param, ref intPtr);
                Il2CppException.RaiseExceptionIfNecessary(intPtr);

            }

            // Constructors

            public ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2(nint pointer)
                : base(pointer)
            {
                // Empty
            }

            // Properties

            public static unsafe nint Pointer
            {
                // Reads this class's native static Pointer field through the handle resolved in
                // its own static constructor.
                get
                {
                    nint value;
                    // The native call writes directly into the stack local, so no boxing or
                    // managed allocation takes place.
                    IL2CPP.il2cpp_field_static_get_value(AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2.NativeFieldInfoPtr_Pointer, &value);
                    return value;
                }
            }

            public static unsafe nint DeferredCompilation
            {
                get
                {
                    // Must match the pointer-sized native field, or the write through &value would
                    // be too short or overrun the local.
                    nint value;
                    IL2CPP.il2cpp_field_static_get_value(AnimationApplicationSystem.ObjectNInternalAbstractSealedInPoDeInGeVoObCoGe2.NativeFieldInfoPtr_DeferredCompilation, &value);
                    return value;
                }
            }
        }
    }
    /// <summary>
    /// Five 4-byte fields at offsets 0 to 16 make 20 bytes in total. Explicit offsets keep the
    /// managed copy identical to the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct AnimationEventBlob
    {
        // Fields

        private static readonly nint NativeFieldInfoPtr_nameHash;

        private static readonly nint NativeFieldInfoPtr_time;

        private static readonly nint NativeFieldInfoPtr_floatParam;

        private static readonly nint NativeFieldInfoPtr_intParam;

        private static readonly nint NativeFieldInfoPtr_stringParamHash;

        /// <summary>
        /// The event name is stored as an unsigned hash instead of a string, so the struct holds
        /// only fixed-size values and can be copied as raw bytes.
        /// </summary>
        [FieldOffset(0)]
        public uint nameHash;

        /// <summary>
        /// Bytes 4 to 7: the float stored as the event's time.
        /// </summary>
        [FieldOffset(4)]
        public float time;

        [FieldOffset(8)]
        public float floatParam;

        /// <summary>
        /// Bytes 12 to 15. This is a signed int, unlike the two unsigned hash fields.
        /// </summary>
        [FieldOffset(12)]
        public int intParam;

        /// <summary>
        /// Bytes 16 to 19: a string parameter kept as an unsigned hash, for the same fixed-size
        /// reason as nameHash.
        /// </summary>
        [FieldOffset(16)]
        public uint stringParamHash;
        /// <summary>
        /// Runs once, before the first static member access. It registers the native class,
        /// initialises it and caches a handle for each of the five fields.
        /// </summary>
        static AnimationEventBlob()
        {
            // Finds the class by assembly file name, namespace and type name. It must run before
            // the field lookups, which read the stored pointer.
            Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationEventBlob>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "AnimationEventBlob");
            Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationEventBlob>.NativeClassPtr);
            // Field handles are looked up by exact native name, so each string must match the
            // native field it stands for.
            AnimationEventBlob.NativeFieldInfoPtr_nameHash = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationEventBlob>.NativeClassPtr, "nameHash");
            AnimationEventBlob.NativeFieldInfoPtr_time = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationEventBlob>.NativeClassPtr, "time");
            AnimationEventBlob.NativeFieldInfoPtr_floatParam = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationEventBlob>.NativeClassPtr, "floatParam");
            AnimationEventBlob.NativeFieldInfoPtr_intParam = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationEventBlob>.NativeClassPtr, "intParam");
            AnimationEventBlob.NativeFieldInfoPtr_stringParamHash = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppInterop.Runtime.Il2CppClassPointerStore<AnimationEventBlob>.NativeClassPtr, "stringParamHash");
        }
    }
}
