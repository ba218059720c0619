// Stand-in for UnityEngine.ExposedReference<T>, IExposedPropertyTable and PropertyName: an asset's
// reference to a scene object, resolved by name through a table the scene provides (a
// PlayableDirector, a graph runner); the default value is returned when the table has no entry.
using System;

namespace UnityEngine
{
    public partial struct PropertyName : IEquatable<PropertyName>
    {
        readonly string name;

        public PropertyName(string name) { this.name = name ?? string.Empty; }

        public static implicit operator PropertyName(string name) => new PropertyName(name);

        public bool Equals(PropertyName other) => (name ?? string.Empty) == (other.name ?? string.Empty);
        public override bool Equals(object obj) => obj is PropertyName other && Equals(other);
        public override int GetHashCode() => (name ?? string.Empty).GetHashCode();
        public static bool operator ==(PropertyName a, PropertyName b) => a.Equals(b);
        public static bool operator !=(PropertyName a, PropertyName b) => !a.Equals(b);
        public override string ToString() => name ?? string.Empty;
    }

    public partial interface IExposedPropertyTable
    {
        Object GetReferenceValue(PropertyName id, out bool idValid);
    }

    [Serializable]
    public partial struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null)
            {
                Object value = resolver.GetReferenceValue(exposedName, out bool idValid);
                if (idValid) return value as T;
            }
            return defaultValue as T;
        }
    }
}
