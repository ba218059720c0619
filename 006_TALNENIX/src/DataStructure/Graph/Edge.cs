/*
 * Models an undirected link between two vertices. Equality and hashing ignore endpoint order, so
 * (a,b) and (b,a) act as the same key in hash-based collections.
 */
using System;

namespace DataStructure.Graph
{
    public class Edge
    {
        protected Pair<Vertex> _vertices;

        public Pair<Vertex> Vertices
        {
            get { return _vertices; }
        }

        public Vertex First
        {
            get { return _vertices.First; }
        }

        public Vertex Last
        {
            get { return _vertices.Last; }
        }

        public Edge(Vertex a, Vertex b)
        {
            _vertices = new Pair<Vertex>(a, b);
        }

        public override string ToString()
        {
            return _vertices.First + " - " + _vertices.Last;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not an Edge, null included, is unequal.
            if (obj is not Edge)
            {
                return false;
            }

            // True when the endpoints match directly or crosswise. Example: A-B equals B-A, but
            // A-B never equals A-C, even though both share A.
            return First.Equals(((Edge)obj).First) && Last.Equals(((Edge)obj).Last) || First.Equals(((Edge)obj).Last) && Last.Equals(((Edge)obj).First);
        }

        public override int GetHashCode()
        {
            var x = _vertices.First.GetHashCode();
            var y = _vertices.Last.GetHashCode();

            // 교환법칙에 따라, (a,b) = (b,a)일 수 있으므로, 순서가 중요하지 않도록 한다.
            // 정렬한 뒤에 해싱을 진행한다.
            if (x < y)
                return HashCode.Combine(y, x);
            else
                return HashCode.Combine(x, y);
        }
    }
}
