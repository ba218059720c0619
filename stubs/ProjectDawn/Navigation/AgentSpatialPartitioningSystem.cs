// Stand-in for the Agents Navigation package's spatial partitioning (ProjectDawn.Navigation): each
// update it takes the agents as they stand (Agent, AgentBody, AgentShape, LocalTransform); its singleton
// answers cylinder and circle queries over them from a grid of them.
using System.Collections.Generic;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;

namespace ProjectDawn.Navigation
{
    [UpdateInGroup(typeof(AgentSpatialSystemGroup))]
    public partial struct AgentSpatialPartitioningSystem : ISystem
    {
        const int DefaultQueryCapacity = 32;

        public void OnCreate(ref SystemState state)
        {
            state.EntityManager.CreateSingleton(new Singleton { data = new Data(), QueryCapacity = DefaultQueryCapacity });
        }

        public void OnUpdate(ref SystemState state)
        {
            var data = SystemAPI.GetSingleton<Singleton>().data;
            data.Agents.Clear();
            state.Dependency = new CollectJob { Agents = data.Agents }.Schedule(state.Dependency);
            data.Build();
        }

        internal struct Item
        {
            public Entity Entity;
            public NavigationLayers Layers;
            public AgentBody Body;
            public AgentShape Shape;
            public LocalTransform Transform;
        }

        /// <summary>The agents, and two grids of them: on the XY plane (circles) and the XZ plane (cylinders).</summary>
        internal sealed class Data
        {
            public readonly List<Item> Agents = new List<Item>();
            public readonly Dictionary<int2, List<int>> XY = new Dictionary<int2, List<int>>();
            public readonly Dictionary<int2, List<int>> XZ = new Dictionary<int2, List<int>>();
            public float CellSize = 1f;
            public float MaxRadius;

            public int2 Cell(float2 p) => new int2((int)math.floor(p.x / CellSize), (int)math.floor(p.y / CellSize));

            public void Build()
            {
                MaxRadius = 0f;
                foreach (var a in Agents) MaxRadius = math.max(MaxRadius, a.Shape.Radius);
                CellSize = math.max(1f, MaxRadius * 2f);
                Fill(XY, true);
                Fill(XZ, false);
            }

            void Fill(Dictionary<int2, List<int>> grid, bool xy)
            {
                if (grid.Count > 4 * Agents.Count + 64) grid.Clear();
                foreach (var list in grid.Values) list.Clear();
                for (int i = 0; i < Agents.Count; i++)
                {
                    var p = Agents[i].Transform.Position;
                    var cell = Cell(xy ? p.xy : p.xz);
                    if (!grid.TryGetValue(cell, out var list)) grid[cell] = list = new List<int>();
                    list.Add(i);
                }
            }
        }

        partial struct CollectJob : IJobEntity
        {
            public List<Item> Agents;

            void Execute(Entity entity, in Agent agent, in AgentBody body, in AgentShape shape, in LocalTransform transform) =>
                Agents.Add(new Item { Entity = entity, Layers = agent.Layers, Body = body, Shape = shape, Transform = transform });
        }

        public partial struct Singleton : IComponentData
        {
            internal Data data;

            /// <summary>The most agents one query reports.</summary>
            public int QueryCapacity;

            /// <summary>Reports the agents on one of the layers in the grid cells this cylinder (base at Position, XZ radius, height up Y) reaches whose height overlaps it; the caller tests the distance.</summary>
            public void QueryCylinder<T>(float3 position, float radius, float height, ref T action, NavigationLayers layers) where T : ISpatialQueryEntity =>
                QueryCylinder(position, radius, height, QueryCapacity, ref action, layers);

            public void QueryCylinder<T>(float3 position, float radius, float height, int capacity, ref T action, NavigationLayers layers) where T : ISpatialQueryEntity =>
                Query(data.XZ, position.xz, radius, capacity, ref action, layers, position.y, height);

            /// <summary>Reports the agents on one of the layers in the grid cells this XY circle reaches; the caller tests the distance.</summary>
            public void QueryCircle<T>(float3 position, float radius, int capacity, ref T action, NavigationLayers layers) where T : ISpatialQueryEntity =>
                Query(data.XY, position.xy, radius, capacity, ref action, layers, 0f, -1f);

            /// <summary>Scans the grid cells the circle reaches; height below 0 means no height test.</summary>
            void Query<T>(Dictionary<int2, List<int>> grid, float2 centre, float radius, int capacity, ref T action, NavigationLayers layers, float y, float height)
                where T : ISpatialQueryEntity
            {
                float reach = radius + data.MaxRadius;
                int2 min = data.Cell(centre - reach), max = data.Cell(centre + reach);
                int found = 0;
                for (int cx = min.x; cx <= max.x; cx++)
                for (int cy = min.y; cy <= max.y; cy++)
                {
                    if (!grid.TryGetValue(new int2(cx, cy), out var list)) continue;
                    foreach (var i in list)
                    {
                        if (found == capacity) return;
                        var a = data.Agents[i];
                        var p = a.Transform.Position;
                        if ((a.Layers & layers) == 0) continue;
                        if (height >= 0f && (p.y > y + height || y > p.y + a.Shape.Height)) continue;
                        found++;
                        action.Execute(a.Entity, a.Body, a.Shape, a.Transform);
                    }
                }
            }
        }
    }
}
