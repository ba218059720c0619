/*
 * Holds two values as an unordered pair, answering whether a value is either end and, given one
 * end, returning the other.
 */
using UnityEngine;

namespace DataStructure.Graph
{
    public class Pair<T>
    {
        private T _first;
        private T _last;

        public T First { get { return _first; } }
        public T Last { get { return _last; } }

        public Pair(T first, T last)
        {
            _first = first;
            _last = last;
        }

        public Pair()
        {

        }

        public bool Contains(T item)
        {
            // Equals is called on item, so a null item of a reference type throws.
            if(item.Equals(_first))
            {
                return true;
            }

            if (item.Equals(_last))
            {
                return true;
            }

            return false;
        }

        public T GetOther(T item)
        {
            if (item.Equals(_first))
            {
                return _last;
            }

            if (item.Equals(_last))
            {
                return _first;
            }

            // Reached when item matches neither end; when both ends are equal, the first check
            // wins and _last is returned.
            return default;
        }
    }
}
