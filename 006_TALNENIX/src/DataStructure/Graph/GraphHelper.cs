/*
 * Collects the neighbours of a vertex by scanning every edge of the graph, so the cost grows with
 * the total edge count.
 */
using System.Collections.Generic;

namespace DataStructure.Graph
{
    public static class GraphHelper
    {
        /// <summary>
        /// 특정 정점과 엣지로 연결된 이웃 정점을 찾는다 
        /// </summary>
        public static Vertex[] FindAdjacentVertices(Graph g, Vertex v)
        {
            var list = new List<Vertex>();

            foreach (var edge in g.Edges)
            {

                if (edge.Vertices.Contains(v))
                {
                    // Each matching edge adds one entry, so duplicate edges produce duplicate
                    // neighbours.
                    list.Add(edge.Vertices.GetOther(v));
                }
            }

            return list.ToArray();
        }
    }
}
