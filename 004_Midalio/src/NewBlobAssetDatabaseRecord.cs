/*
 * Lets managed code use a native IL2CPP generic record struct, holding a hash and a blob reference
 * of T. The static constructor builds the native closed generic class for T, records its class
 * pointer, runs the class's runtime initialisation and then looks up the native field handles for
 * both fields.
 */
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.InteropTypes.Arrays;

namespace Midalio
{
    /// <summary>
    /// Sequential layout with a fixed 0x18-byte size keeps the fields in declaration order at a set
    /// size.
    /// </summary>
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 0x18)]
    public unsafe struct NewBlobAssetDatabaseRecord<T>
    {
        private static readonly nint NativeFieldInfoPtr_hash;
        private static readonly nint NativeFieldInfoPtr_value;

        public Unity.Entities.Hash128 hash;

        public Unity.Entities.BlobAssetReference<T> value;

        static NewBlobAssetDatabaseRecord()
        {
            // Field lookups need a concrete class, so the open generic definition is closed over
            // T. This relies on T's native class pointer already being registered in
            // Il2CppClassPointerStore.
            nint openClass = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "NewBlobAssetDatabaseRecord`1");
            Il2CppSystem.Type openType = Il2CppSystem.Type.internal_from_handle(IL2CPP.il2cpp_class_get_type(openClass));
            Il2CppSystem.Type argumentType = Il2CppSystem.Type.internal_from_handle(IL2CPP.il2cpp_class_get_type(Il2CppClassPointerStore<T>.NativeClassPtr));
            Il2CppSystem.Type closedType = openType.MakeGenericType(new Il2CppReferenceArray<Il2CppSystem.Type>(new Il2CppSystem.Type[] { argumentType }));

            // The class pointer is stored first, and class initialisation runs before the field
            // lookups below.
            Il2CppClassPointerStore<NewBlobAssetDatabaseRecord<T>>.NativeClassPtr = IL2CPP.il2cpp_class_from_type(closedType.TypeHandle.value);
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<NewBlobAssetDatabaseRecord<T>>.NativeClassPtr);

            NativeFieldInfoPtr_hash = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<NewBlobAssetDatabaseRecord<T>>.NativeClassPtr, "hash");
            NativeFieldInfoPtr_value = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<NewBlobAssetDatabaseRecord<T>>.NativeClassPtr, "value");
        }
    }
}
