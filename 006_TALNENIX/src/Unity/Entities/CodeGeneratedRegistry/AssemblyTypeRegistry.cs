/*
 * [Preserve] keeps this class and its static TypeRegistry field from being removed by Unity's
 * managed code stripping.
 */
using Unity.Entities;
using UnityEngine.Scripting;

namespace Unity.Entities.CodeGeneratedRegistry
{
    [Preserve]
    public class AssemblyTypeRegistry
    {
        public static readonly TypeRegistry TypeRegistry;
    }
}
