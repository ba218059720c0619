/*
 * Keeps items in a list sorted ascending by float priority, with a dictionary holding each item's
 * priority. Insert finds its slot by a linear scan, and PopLowest takes the front item. Items are
 * also dictionary keys, so an item can be queued only once; InsertOverride removes an existing
 * entry before inserting it again.
 */
using System.Collections.Generic;

namespace DataStructure.Queue
{
    public class PriorityQueue<T>
    {
        private Dictionary<T, float> _priority;
        private List<T> _queue;

        public PriorityQueue()
        {
            _priority = new Dictionary<T, float>();
            _queue = new List<T>();
        }

        public int Count
        {
            get { return _queue.Count; }
        }

        public void Insert(T t, float i)
        {
            if (_queue.Count == 0)
            {
                _queue.Insert(0, t);
            }
            else
            {
                bool flag = false;
                int index = 0;

                while (!flag)
                {
                    T tCursor = _queue[ index ];

                    // The strict > places a new item after existing items of equal priority, so
                    // ties pop in insertion order. Example: inserting priority 2 into [1,3] skips
                    // index 0 and lands at index 1.
                    if (_priority[ tCursor ] > i)
                    {
                        _queue.Insert(index, t);
                        flag = true;
                    }

                    index++;

                    if (index > (_queue.Count - 1))
                    {
                        _queue.Add(t);
                        flag = true;
                    }
                }
            }

            // Dictionary.Add throws on an item that is already queued. Re-prioritising must go
            // through InsertOverride.
            _priority.Add(t, i);
        }
        
        public void InsertOverride(T t, float i)
        {
            if (_priority.ContainsKey(t))
            {
                _priority.Remove(t);
                _queue.Remove(t);
            }
            
            Insert(t, i);
        }

        public T PopLowest()
        {
            // Throws on an empty queue, because there is no index 0.
            var value = _queue[ 0 ];

            _queue.RemoveAt(0);
            _priority.Remove(value);

            return value;
        }
    }
}
