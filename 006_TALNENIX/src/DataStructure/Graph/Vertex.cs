/*
 * A graph point whose identity is its name, the ToString text of its position. Equals and
 * GetHashCode both use that name, so two Vertex objects at the same position match as dictionary
 * keys. Priority can only be written here and is kept as a serialized field.
 */
using UnityEngine;

namespace DataStructure.Graph
{
    [System.Serializable]
    public class Vertex
    {
        [SerializeField]
        private string _name;
        [SerializeField]
        private Vector2 _position;
        [SerializeField]
        private float _priority;

        public Vector2 Position { get { return _position; } }
        public float Priority { set { _priority = value;} }

        public Vertex(float x, float y, float priority = 0f)
        {
            _position = new Vector2(x, y);
            // Positions that format to the same text count as the same vertex.
            _name = _position.ToString();
            _priority = priority;
        }

        public override string ToString()
        {
            return _name;
        }

        public override bool Equals(object obj)
        {
            if(!(obj is Vertex))
            {
                return false;
            }

            return ((Vertex)obj)._name == _name;
        }

        public override int GetHashCode()
        {
            return _name.GetHashCode();
        }
    }
}
