/*
 * Exposes a static TypeRegistry; Preserve keeps the class from being removed by code stripping.
 */
using System.Runtime.CompilerServices;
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
