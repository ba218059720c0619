/*
 * Computes 128-bit and 32-bit hashes of managed strings by calling static methods inside the
 * IL2CPP runtime. Each extension converts the string to an IL2CPP string, passes it as the only
 * argument to il2cpp_runtime_invoke with a zero instance pointer, rethrows any reported runtime
 * exception, then unboxes the returned object into the result.
 */
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Runtime;
using System;
using Unity.Entities;
namespace Midalio.Toolbox
{
    public static class FixedStringExtensions
    {
        private static readonly nint NativeMethodInfoPtr_CalculateHash128_Public_Static_Hash128_byref_FixedString512Bytes_0;
        private static readonly nint NativeMethodInfoPtr_CalculateHash128_Public_Static_Hash128_String_0;
        private static readonly nint NativeMethodInfoPtr_CalculateHash32_Public_Static_UInt32_byref_FixedString512Bytes_0;
        private static readonly nint NativeMethodInfoPtr_CalculateHash32_Public_Static_UInt32_String_0;
        public static unsafe Hash128 CalculateHash128(this string s)
        {
            IntPtr ret = IntPtr.Zero;

            // One pointer slot per parameter of the invoked method, which takes a single string.
            IntPtr* inputPtrArray = stackalloc IntPtr[1];
            inputPtrArray[0] = IL2CPP.ManagedStringToIl2Cpp(s);

            IntPtr retPtr = IL2CPP.il2cpp_runtime_invoke(FixedStringExtensions.NativeMethodInfoPtr_CalculateHash128_Public_Static_Hash128_String_0, IntPtr.Zero, (void**)inputPtrArray, ref ret);
            // Runs before unboxing, so a failed call surfaces as a managed exception instead of a
            // read through the returned pointer.
            Il2CppException.RaiseExceptionIfNecessary(ret);
            // The value-type result comes back boxed, so its data is copied out of the object.
            return *(Hash128*)(IL2CPP.il2cpp_object_unbox(retPtr));
        }

        public static unsafe uint CalculateHash32(this string s)
        {
            IntPtr ret = IntPtr.Zero;

            IntPtr* inputPtrArray = stackalloc IntPtr[1];
            inputPtrArray[0] = IL2CPP.ManagedStringToIl2Cpp(s);

            IntPtr retPtr = IL2CPP.il2cpp_runtime_invoke(FixedStringExtensions.NativeMethodInfoPtr_CalculateHash32_Public_Static_UInt32_String_0, IntPtr.Zero, (void**)inputPtrArray, ref ret);
            Il2CppException.RaiseExceptionIfNecessary(ret);
            return *(uint*)(IL2CPP.il2cpp_object_unbox(retPtr));
        }
    }
}
