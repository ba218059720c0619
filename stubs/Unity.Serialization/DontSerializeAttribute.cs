// Stand-in for Unity's Serialization package (Unity.Serialization): the attribute that keeps a field
// out of its serialized form. Inert here.
using System;

namespace Unity.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class DontSerializeAttribute : Attribute { }
}
