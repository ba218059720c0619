/*
 * Builds a random layered map from per-layer settings and turns it into an AdventureModeMap.
 * GenerateAdventureModeMap runs five steps in a fixed order, and each step reads what the previous
 * one wrote: a grid of gridWidth nodes per layer, random paths from one start node to one final
 * node, jittered positions, links along those paths, and untangling of crossing links. The grid,
 * layer gaps and paths are static, so they are shared by every config asset and overwritten by
 * each generation or RecreatePositions call. Unlinked grid nodes are dropped from the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MyBox;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TALNENIX.Model
{
    [Serializable]
    public class AdventureModeMapConfig : ScriptableObject
    {
        public MinMaxInt numberOfPreBossNodes;
        public MinMaxInt numberOfStartingNodes;
        public List<AdventureModeMapLayer> layers;
        
        public AdventureModeMapNodeTable startMapNodeTable;
        public AdventureModeMapNodeTable normalMapNodeTable;
        public AdventureModeMapNodeTable endMapNodeTable;
        
        protected static List<float> layerDistances;
        protected static List<List<AdventureModeMapNode>> nodes;
        protected static List<List<Vector2Int>> paths;

        /// <summary>
        /// Gives the number of columns per layer as the larger of the two maxima; for example, 3
        /// pre-boss and 4 starting gives 4.
        /// </summary>
        public int gridWidth => Mathf.Max(numberOfPreBossNodes.Max, numberOfStartingNodes.Max);
        
        // place grid
        protected virtual void GenerateLayer()
        {
            // One random gap per layer is rolled before any node is placed, because PlaceLayer
            // reads cumulative gaps through GetDistanceToLayer.
            layerDistances = new List<float>();

            foreach (var layer in layers)
            {
                layerDistances.Add(layer.distanceFromPreviousLayer.RandomInRange());
            }
    
            nodes = new List<List<AdventureModeMapNode>>();
            for (int i = 0; i < layers.Count; i++)
            {
                PlaceLayer(i);
            }
        }
        
        protected virtual void PlaceLayer(int layerIdx)
        {
            var layer = layers[layerIdx];

            var nodesInLayer = new List<AdventureModeMapNode>();
            var nodesApartDistance = layer.nodesApartDistance;

            for (int i = 0; i < gridWidth; i++)
            {
                // With probability randomizeNodes the guid stays null. Otherwise the layer's
                // default node guid is used, which is also null when no default is set. A
                // randomizeNodes of 0 always takes the default.
                var mapNodeGuid = Random.Range(0f, 1f) < layer.randomizeNodes
                    ? null
                    : layer.defaultNode?.GUID;
                
                // Ids are column plus layer times gridWidth, so ids rise with layer. For example,
                // width 4, layer 2, column 1 gives 9. Column 0 sits at x = -nodesApartDistance,
                // column 1 at 0, and so on; y is the cumulative gap.
                var node = new AdventureModeMapNode()
                {
                    position = new Vector2(-nodesApartDistance + i * layer.nodesApartDistance,
                        GetDistanceToLayer(layerIdx)),
                    id = i + layerIdx * gridWidth,
                    mapNodeGuid = mapNodeGuid,
                };
                nodesInLayer.Add(node);
            }

            nodes.Add(nodesInLayer);

        }
    
        protected virtual float GetDistanceToLayer(int layerIndex)
        {
            if (layerIndex < 0 || layerIndex > layerDistances.Count)
            {
                return 0f;
            }

            // Sums the first layerIndex + 1 gaps, so even layer 0 sits one gap above zero.
            // Example: gaps 2, 3, 4 put layer 1 at 5. An index equal to the count passes the
            // guard, and Take clamps it to the full sum.
            return layerDistances.Take(layerIndex + 1).Sum();
        }
        
        public virtual AdventureModeMap GenerateAdventureModeMap()
        {
            GenerateLayer(); // generatePoints + distance to its above layer (random)
            GeneratePath(); // create path from top layer to bottom layer
            RandomizeNodePositions(); // randomize node position in its layer
            SetUpConnections(); // connects the nodes
            RemoveCrossConnections(); // remove X connections

            // Only the start node is linked in layer 0 and only the final node in the last layer,
            // so after AdventureModeMap sorts by id they land first and last.
            return new AdventureModeMap(nodes.SelectMany(x => x).Where(n => 
                n.nextNodes.Count > 0 || n.prevNodes.Count > 0).ToList());
        }
        
        // choose random points for the paths between top and the bottom layer
        protected virtual void GeneratePath()
        {
            var finalNode = GetFinalNode();
            var startNode = GetStartNode();

            paths = new List<List<Vector2Int>>();
            var numStartNode = numberOfStartingNodes.RandomInRange();
            var numEndNode = numberOfPreBossNodes.RandomInRange();
            
            var arrIdx = new List<int>();

            for (int i = 0; i < gridWidth; i++)
            {
                arrIdx.Add(i);
            }

            arrIdx.Shuffle();
            // Starting columns go on layer 1 and pre-boss columns on the layer just below the
            // final one. Each set is taken from a fresh shuffle of distinct columns, so a set has
            // no repeats but the two sets may overlap.
            var fromNodes = arrIdx.Take(numStartNode).Select(x => new Vector2Int(x, 1)).ToList();
            arrIdx.Shuffle();
            var toNodes = arrIdx.Take(numEndNode)
                .Select(x => new Vector2Int(x, finalNode.y - 1)).ToList();
            
            // Makes one path per pairing, cycling the smaller set with modulo so every chosen
            // column is used. Example: 3 starts and 2 ends give pairs (s0,e0), (s1,e1), (s2,e0).
            for (int i = 0; i < Mathf.Max(numStartNode, numEndNode); i++)
            {
                var from = fromNodes[i % numStartNode];
                var to = toNodes[i % numEndNode];
                var path = PathFromTo(from, to);
                // Framing every path with the shared start and final nodes joins all paths at both
                // ends.
                path.Insert(0, startNode);
                path.Add(finalNode);
                paths.Add(path);
            }
        }
        
        //각 Layer (한 열)에서 루트가 될 수 있는 Node (Vector2Int)를 가져옵니다.

        protected virtual Vector2Int GetFinalNode()
        {
            int floorIdx = layers.Count - 1; // Final Node is always the last floor, and in the middle of gridWidth
            var gridWidth = this.gridWidth;

            // Odd widths have one middle column; for example, 5 gives 2. Even widths pick one of
            // the two middle columns at random, so 4 gives 1 or 2, since Random.Range(0, 2)
            // returns 0 or 1.
            if (gridWidth % 2 == 1)
            {
                return new Vector2Int(gridWidth / 2, floorIdx);
            }

            if (Random.Range(0, 2) != 0)
            {
                return new Vector2Int(gridWidth / 2 - 1, floorIdx);
            }

            return new Vector2Int(gridWidth / 2, floorIdx);
        }

        protected virtual Vector2Int GetStartNode()
        {
            var gridWidth = this.gridWidth;
            var floorIdx = 0; // Start Node is always the first floor, and in the middle of gridWidth

            // Uses the same middle-column rule as GetFinalNode but rolls independently, so on even
            // widths the start and final columns can differ.
            if (gridWidth % 2 == 1)
            {
                return new Vector2Int(gridWidth / 2, floorIdx);
            }

            if (Random.Range(0, 2) != 0)
            {
                return new Vector2Int(gridWidth / 2 - 1, floorIdx);
            }

            return new Vector2Int(gridWidth / 2, floorIdx);
        }
        
        // Keep finding candidate nodes until there is a path between a pair of `from` and `to` nodes
        protected virtual List<Vector2Int> PathFromTo(Vector2Int from, Vector2Int to)
        {
            int length = to.y;
            int target = to.x;

            int current = from.x;

            var path = new List<Vector2Int>() {from};
            var candidates = new List<int>();

            // Rows 2 to to.y - 1 are filled, so from is taken to sit on row 1. A column is a
            // candidate only while the target stays within reach (|target - column| <= rows left),
            // which lets the last step land on to.
            for (int i = 2; i < length; i++)
            {
                candidates.Clear();

                var stepsLeft = length - i;

                var distance = 0;
                var straight = current;
                distance = Mathf.Abs(target - straight);
                if (distance <= stepsLeft)
                {
                    candidates.Add(current);
                }

                var lower = current - 1;
                distance = Mathf.Abs(target - lower);
                if (lower >= 0 && distance <= stepsLeft)
                {
                    candidates.Add(lower);
                }

                var upper = current + 1;
                distance = Mathf.Abs(target - upper);
                if (upper < gridWidth && distance <= stepsLeft)
                {
                    candidates.Add(upper);
                }

                // Example: from column 0 to column 3 on row 5. At row 2 three steps remain, so
                // columns 0 and 1 qualify and -1 is off the grid.
                var randomIndexOfCandidates = Random.Range(0, candidates.Count);
                var newX = candidates[randomIndexOfCandidates];

                var newPoint = new Vector2Int(newX, i);
                path.Add(newPoint);
                current = newX;
            }

            path.Add(to);
            return path;
        }

        public virtual void RecreatePositions(List<AdventureModeMapNode> nodes)
        {
            layerDistances = new List<float>();

            foreach (var layer in layers)
            {
                layerDistances.Add(layer.distanceFromPreviousLayer.RandomInRange());
            }

            // Rebuilds positions for an existing node list by walking breadth-first from nodes[0]
            // along nextNodes. Depth becomes the layer index and the order within a level becomes
            // the column, with no jitter. Layer gaps are re-rolled, and nodes not reachable from
            // nodes[0] keep their old positions.
            AdventureModeMapNode startNode = nodes[0];
            var queue = new Queue<AdventureModeMapNode>();

            var visited = new Dictionary<int, bool>();

            queue.Enqueue(startNode);
            visited.Add(startNode.id, true);

            var depth = 0;

            while (queue.Count != 0)
            {
                var levelSize = queue.Count;

                // levelSize is decremented before use, so in a level of three nodes the first one
                // dequeued gets column 2, then 1, then 0.
                while (levelSize-- != 0)
                {
                    var curNode = queue.Dequeue();
                    CreatePosition(curNode, depth, levelSize);
                    foreach (var nodeId in curNode.nextNodes)
                    {
                        if (visited.ContainsKey(nodeId) == false)
                        {
                            visited.Add(nodeId, true);
                            queue.Enqueue(nodes.Find(x => x.id == nodeId));
                        }
                    }
                }

                depth++;
            }
        }

        protected virtual void CreatePosition(AdventureModeMapNode node, int depth, int idx)
        {
            // Depth indexes layers directly, so the node graph must be no deeper than the layer
            // list.
            var layer = layers[depth];
            var nodesApartDistance = layer.nodesApartDistance;

            node.position = new Vector2(-nodesApartDistance + idx * nodesApartDistance, GetDistanceToLayer(depth));
        }

        // randomize node's positions in its grid
        protected virtual void RandomizeNodePositions()
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                var layerNodes = nodes[i];
                var layer = layers[i];

                // Negative vertical offsets use the gap below this layer and positive ones the gap
                // above, each halved, so a node moves at most halfway toward a neighbouring layer;
                // the last layer can only move down. The horizontal offset is at most half the
                // node spacing, and both offsets are scaled by randomizePosition.
                var distToLayerBetweenUpper = i + 1 >= layerDistances.Count ? 0f : layerDistances[i + 1];
                var distToLayerBetweenLower = layerDistances[i];

                foreach (var node in layerNodes)
                {
                    var randomPosX = Random.Range(-1f, 1f);
                    var randomPosY = Random.Range(-1f, 1f);
                    
                    var xOffset = randomPosX * layer.nodesApartDistance / 2f;
                    var yOffset = randomPosY < 0 ? distToLayerBetweenLower * randomPosY / 2f : distToLayerBetweenUpper * randomPosY / 2f;
                    node.position += new Vector2(xOffset, yOffset) * layer.randomizePosition;
                }
            }
        }
        
        // setup connections between the nodes according to a given path, it will be an 2D array pair of positions
        protected virtual void SetUpConnections()
        {
            foreach (var path in paths)
            {
                for (int j = 0; j < path.Count - 1; j++)
                {
                    // Consecutive path points become links in both directions. Duplicate adds are
                    // skipped, so segments shared by several paths are linked only once.
                    var from = GetNode(path[j]);
                    var to = GetNode(path[j + 1]);

                    from.AddNextNode(to.id);
                    to.AddPrevNode(from.id);
                }
            }
        }
        
        protected virtual AdventureModeMapNode GetNode(Vector2Int point)
        {
            if (point.y >= nodes.Count)
                return null;

            if (point.x >= nodes[point.y].Count)
                return null;

            return nodes[point.y][point.x];
        }
        
        // remove X shaped connections between the two given floors
        protected virtual void RemoveCrossConnections()
        {
            var width = gridWidth;

            // Each pass checks the 2x2 block of columns i, i + 1 and layers j, j + 1; an unlinked
            // corner rules out a crossing there.
            for (int i = 0; i < width - 1; i++)
            {
                for (int j = 0; j < layers.Count - 1; j++)
                {
                    var node = GetNode(new Vector2Int(i, j));
                    if (node == null || node.HasNoConnections())
                        continue;
                    
                    var right = GetNode(new Vector2Int(i + 1, j));
                    if (right == null || right.HasNoConnections())
                        continue;

                    var top = GetNode(new Vector2Int(i, j + 1));
                    if (top == null || top.HasNoConnections())
                        continue;

                    var topRight = GetNode(new Vector2Int(i + 1, j + 1));
                    if (topRight == null || topRight.HasNoConnections())
                        continue;

                    // only an X shape remains: both diagonal connections must exist
                    if (!node.nextNodes.Any(element => element == topRight.id))
                        continue;
                    if (!right.nextNodes.Any(element => element == top.id))
                        continue;

                    // add the outgoing connections
                    node.AddNextNode(top.id);
                    top.AddPrevNode(node.id);

                    right.AddNextNode(topRight.id);
                    topRight.AddPrevNode(right.id);

                    // About 20% of the time both diagonals are dropped, 40% drops node to
                    // topRight, and 40% drops right to top.
                    var random = Random.Range(0f, 1f);

                    if (random < 0.2f)
                    {
                        // remove connection on both
                        node.RemoveNextNode(topRight.id);
                        topRight.RemovePrevNode(node.id);
                        
                        right.RemoveNextNode(top.id);
                        top.RemovePrevNode(right.id);
                    }
                    else if (random < 0.6f)
                    {
                        // remove skew connection
                        node.RemoveNextNode(topRight.id);
                        topRight.RemovePrevNode(node.id);
                    }
                    else
                    {
                        // remove hanging connection
                        right.RemoveNextNode(top.id);
                        top.RemovePrevNode(right.id);
                    }
                }
            }
        }
    }
}
