/*
 * Holds a generated adventure map: nodes sorted by id and the ids visited so far. ProgressToEnd
 * turns each node's next-node ids into an adjacency matrix and then an all-pairs hop-count matrix.
 * Both matrices are built on the first call and reused, so later edits to nodes or links are not
 * reflected. Matrix rows follow list order, so index 0 is the start and the last index is the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public class AdventureModeMap
    {
        public List<AdventureModeMapNode> nodes = new List<AdventureModeMapNode>();
        public List<int> progressPath = new List<int>();
        
        protected int[,] adjMat;
        protected int[,] distMat;

        public AdventureModeMap()
        {
            
        }
        
        public AdventureModeMap(List<AdventureModeMapNode> nodes)
        {
            // Sorting by id puts the generated start node first and the final node last, because
            // generator ids grow with layer; an empty list makes First throw.
            this.nodes = new List<AdventureModeMapNode>(nodes).OrderBy(x => x.id).ToList();
            this.nodes.First().isStartingPoint = true;
            this.nodes.Last().isLastPoint = true;
            
            this.progressPath = new List<int>();
            this.progressPath.Add(this.nodes.First().id);
        }

        /// <summary>
        /// Positions are matched by index to the id-sorted nodes. Extra positions are ignored, and
        /// a shorter list returns false without changing any node.
        /// </summary>
        public bool ApplyPositions(List<Vector2> positions)
        {
            if (positions.Count < nodes.Count)
                return false;

            for (var i = 0; i < nodes.Count; i++)
            {
                nodes[i].position = positions[i];
            }

            return true;
        }

        // return range(0 ~ 1) for current progress 
        public float ProgressToEnd(int id)
        {
            if (adjMat == null)
            {
                InitializeAdjMat();
            }

            if (distMat == null)
            {
                InitializeDistMat();
            }
            
            var curNodeIdx = nodes.FindIndex(x => x.id == id);
            var startToEndDist = distMat[0, nodes.Count - 1];

            // Gives the fraction of the start-to-end hop count already covered from the current
            // node. Example: start to end is 5 hops and the node is 2 hops from the end, so the
            // result is (5 - 2) / 5 = 0.6. The start gives 0 and the end gives 1.
            return (startToEndDist - distMat[curNodeIdx, nodes.Count - 1]) * 1.0f / startToEndDist;
        }

        protected void InitializeAdjMat()
        {
            var nodeNum = nodes.Count;

            adjMat = new int[nodeNum, nodeNum];

            for (int i = 0; i < nodeNum; i++)
            {
                for (int j = 0; j < nodeNum; j++)
                {
                    if (i == j)
                    {
                        adjMat[i, j] = 0;
                    }
                    else if (nodes[i].nextNodes.Contains(nodes[j].id))
                    {
                        adjMat[i, j] = 1;
                    }
                    else
                    {
                        adjMat[i, j] = 0;
                    }
                }
            }
        }

        protected void InitializeDistMat()
        {
            var nodeNum = nodes.Count;

            distMat = new int[nodeNum, nodeNum];

            // initialize Distance Matrix
            for (int i = 0; i < nodeNum; i++)
            {
                for (int j = 0; j < nodeNum; j++)
                {
                    if (i == j)
                    {
                        adjMat[i, j] = 0;
                    }
                    else if (adjMat[i, j] > 0)
                    {
                        distMat[i, j] = adjMat[i, j];
                    }
                    else
                    {
                        // Pairs with no direct edge start at nodeNum, which is larger than any
                        // simple path's hop count (at most nodeNum - 1), so it acts as
                        // unreachable. Floyd–Warshall then relaxes every pair through each
                        // intermediate node k.
                        distMat[i, j] = nodeNum;
                    }
                }
            }

            // floyd - warshall
            for (int k = 0; k < nodeNum; k++)
            {
                for (int i = 0; i < nodeNum; i++)
                {
                    for (int j = 0; j < nodeNum; j++)
                    {
                        distMat[i, j] = Mathf.Min(distMat[i, j], distMat[i, k] + distMat[k, j]);
                    }
                }
            }
        }

        public AdventureModeMapNode GetLastNode()
        {
            return nodes.Last();
        }
        
        public AdventureModeMapNode GetFirstNode()
        {
            return nodes.First();
        }
        
        public AdventureModeMapNode GetNode(int id)
        {
            return nodes.First(x => x.id == id);
        }
    }
}
