/*
 * Finds a route from a start vertex to a goal vertex on a Graph with A*. A priority queue holds
 * the frontier, ordered by cost travelled plus an axis-distance estimate to the goal. costSoFar
 * keeps the cheapest known cost to each vertex, and cameFrom keeps the predecessor that gave that
 * cost. When the goal is popped the search stops, and the route is rebuilt by walking cameFrom
 * backwards and then reversing it. As a side effect, each improved vertex gets its path cost in
 * Priority, and the vertices on the returned route are reset to 0.
 */
using System.Collections.Generic;
using DataStructure.Graph;
using DataStructure.Queue;
using UnityEngine;

namespace Algorithm
{
    public static class AStar
    {
        //スタート地点からゴールまで、A*を基に最短経路を探す関数
        public static List<Vertex> Search(Graph graph, Vertex start, Vertex goal)
        {
            Dictionary<Vertex, Vertex> cameFrom = new Dictionary<Vertex, Vertex>();
            Dictionary<Vertex, float> costSoFar = new Dictionary<Vertex, float>();
            List<Vertex> path = new List<Vertex>();
            PriorityQueue<Vertex> frontier = new PriorityQueue<Vertex>();

            //スタート地点のデータを初期化して、これが一番最小値として処理して始めるために設定する。
            frontier.Insert(start, 0);
            // Mapping start to itself makes it the root of the cameFrom chain; the rebuild loop
            // stops when it reaches start, so start is not included in the returned list.
            cameFrom.Add(start, start);
            costSoFar.Add(start, 0);

            Vertex current = null;
            while (frontier.Count > 0)
            {
                // PopLowest yields the vertex with the smallest cost-plus-estimate; the goal test
                // below uses ==, which compares references because Vertex overrides only Equals,
                // whereas the dictionaries match vertices by name.
                current = frontier.PopLowest();

                //最も確率が高く（コストが低く）設定方向にそっているゴール地点が現在ノードの場合ループを中止
                if(current == goal)
                {
                    break;
                }

                //現在ノードから隣接可能なノードを検索する
                foreach (Vertex next in GraphHelper.FindAdjacentVertices(graph, current))
                {
                    //ゴール地点までのコストを算出
                    float newCost = costSoFar[current] + Vector2.Distance(current.Position, next.Position);

                    //まだ訪問してないか、もしくは新しくかかるコストの方が安い場合、次のノードとしてキューに登録
                    //cameFrom辞書で次のノードのために現在のノードを登録する
                    if (!costSoFar.ContainsKey(next) || newCost < costSoFar[next])
                    {
                        // For current at (0,0) with cost 2 and next at (3,4), newCost is 2 + 5 =
                        // 7, since steps are measured as straight-line distance; a cheaper newCost
                        // replaces both the cost and the predecessor.
                        costSoFar[next] = newCost;
                        cameFrom[next] = current;
                        
                        //コストとゴールまでの距離を基に、次のノードの確率を求めて優先度キューに登録
                        float priority = newCost + Heuristic(next, goal);
                        // With goal at (6,4) the heuristic adds |3−6| + |4−4| = 3, so next is
                        // queued with priority 10.
                        frontier.InsertOverride(next, priority);

                        //デバッグ用
                        //次のノードのコストを登録
                        next.Priority = newCost;
                    }
                }
            }

            //一つずつ遡って、最短経路を登録する
            while (current != start)
            {
                // Walking back collects the goal first; if start is the goal, nothing is added and
                // the list stays empty.
                path.Add(current);
                current = cameFrom[current];
            }

            //最短経路をスタート地点ーゴール地点の順で修正
            path.Reverse();


            //デバッグ用、ゴールまでの経路、コストをリセットして移動経路を見やすくするため
            for(int i = 0; i < path.Count; i++)
            {
                path[i].Priority = 0;
            }

            return path;
        }

        public static float Heuristic(Vertex a , Vertex b)
        {
            return Mathf.Abs(a.Position.x - b.Position.x) + Mathf.Abs(a.Position.y - b.Position.y);
        }
    }
}
