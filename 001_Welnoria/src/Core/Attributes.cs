using System;

namespace Welnoria.Attributes
{
    /// <summary>Marks a field that DataObject's default GetSerializedData saves.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class WelnoriaSerializeAttribute : Attribute
    {
    }

    /// <summary>Inspector hint: the field is picked from a drop-down; nothing reads it at run time.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DropDownReferenceAttribute : Attribute
    {
        public DropDownReferenceAttribute(bool _value = false)
        {
        }
    }
}

// Namespaces 001's files import without using a type from them.
namespace Welnoria.Helpers.Conveyor { }
namespace Welnoria.UI { }
namespace Welnoria.Debugging { }
