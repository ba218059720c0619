using System.Collections.Generic;

namespace DataStructure.Graph
{
    /// <summary>
    /// Undirected graph kept as its set of edges.
    /// </summary>
    public class Graph
    {
        private readonly HashSet<Edge> _edges = new HashSet<Edge>();

        public IEnumerable<Edge> Edges
        {
            get { return _edges; }
        }

        /// <summary>
        /// Adds the edge unless an equal one (either direction) is already there.
        /// </summary>
        public bool AddNewEdge(Edge edge)
        {
            return _edges.Add(edge);
        }

        /// <summary>
        /// Removes every edge that touches the vertex.
        /// </summary>
        public void RemoveVertex(Vertex vertex)
        {
            _edges.RemoveWhere(edge => edge.Vertices.Contains(vertex));
        }
    }
}
