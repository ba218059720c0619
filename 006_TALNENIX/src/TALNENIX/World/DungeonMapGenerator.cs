/*
 * Builds a dungeon map graph in three steps meant to be called in order. Poisson disk sampling
 * between startPos and endPos fills vertexList, triangulating those points turns each triangle
 * into three graph edges, and repeated A* searches collect pathCount paths. Each step clears the
 * results of the steps after it; GenerateVertextList also discards the graph, so GeneratePaths
 * needs a fresh TryTriangulator run.
 */
using System.Collections.Generic;
using DataStructure.Graph;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class DungeonMapGenerator : MonoBehaviour
    {
        public float size = 10;
        public float minimumDistance = 30;
        public int iterationPerPoint = 5;
        public int pathCount = 3;

        public Vector2 startPos;
        public Vector2 endPos;
        public List<Vector2> vertexList = new List<Vector2>();
        public List<int> triangles = new List<int>();
        public List<List<Vertex>> pathList = new List<List<Vertex>>();

        protected Graph _graph;
        protected Vertex _startVertex;
        protected Vertex _endVertex;

        #region Inspector Debugs

        public void GenerateVertextList()
        {
            vertexList.Clear();
            triangles.Clear();
            pathList.Clear();
            _graph = null;
            _startVertex = null;
            _endVertex = null;

            var samples =
                Utils.FastPoissonDiskSampling.SamplingWithStartEnd(startPos, endPos, minimumDistance, iterationPerPoint);
            for (var i = 0; i < samples.Count; i++)
            {
                vertexList.Add(samples[i]);
            }
        }

        public void TryTriangulator()
        {
            this.triangles.Clear();
            pathList.Clear();

            var triangles = Utils.Triangulator.TriangulatePolygon(vertexList.ToArray());
            foreach (var t in triangles)
            {
                this.triangles.Add(t);
            }

            _graph = new Graph();
            var vertices = new List<Vertex>();

            for (int i = 0; i < vertexList.Count; i++)
            {
                var newVertex = new Vertex(vertexList[i].x, vertexList[i].y, 0);
                vertices.Add(newVertex);
            }

            // now create edges with Vertex object
            for (int i = 0; i < this.triangles.Count / 3; i++)
            {
                // Triangles are stored as index triples: entries 3i, 3i+1 and 3i+2 form triangle
                // i. For example, 9 indices give 3 triangles and 9 edges added.
                var l1 = this.triangles[3 * i];
                var l2 = this.triangles[3 * i + 1];
                var l3 = this.triangles[3 * i + 2];

                Edge e1 = new Edge(vertices[l1], vertices[l2]);
                Edge e2 = new Edge(vertices[l2], vertices[l3]);
                Edge e3 = new Edge(vertices[l3], vertices[l1]);

                _graph.AddNewEdge(e1);
                _graph.AddNewEdge(e2);
                _graph.AddNewEdge(e3);
            }

            // The first two sampled points are used as the search start and end, which needs at
            // least two vertices.
            _startVertex = vertices[0];
            _endVertex = vertices[1];
        }

        public void GeneratePaths()
        {
            pathList.Clear();
            for (var i = 0; i < pathCount; i++)
            {
                // Each search runs on the graph as left by the previous pass, not on a fresh copy.
                var path = Algorithm.AStar.Search(_graph, _startVertex, _endVertex);
                pathList.Add(path);
                if (path.Count != 0)
                {
                    int randomIndex = Random.Range(0, path.Count);
                    MMDebug.DebugLogTime(path[randomIndex].Position);
                    // A random vertex of each found path is passed to RemoveVertex before the next
                    // search. With pathCount 3, the second and third searches run after one and
                    // then two such calls. An empty path removes nothing, so the next search
                    // repeats on the same graph.
                    _graph.RemoveVertex(path[randomIndex]);
                }
            }
        }

        #endregion
    }
}
