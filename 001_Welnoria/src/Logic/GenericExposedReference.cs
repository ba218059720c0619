/*
 * Pairs a Unity ExposedReference of type T with a name.
 */
using UnityEngine;

namespace Welnoria.Logic
{
    [System.Serializable]
    public class GenericExposedReference<T> where T : Object
    {
        public ExposedReference<T> ExposedReference;
        public string name;
    }
}
