// Stand-in for the Agents Navigation package's spatial partitioning (ProjectDawn.Navigation): each
// update it takes the agents as they stand (Agent, AgentBody, AgentShape, LocalTransform); its singleton
// answers cylinder and circle queries over them by a brute-force scan.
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
            state.EntityManager.CreateSingleton(new Singleton { agents = new List<Item>(), QueryCapacity = DefaultQueryCapacity });
        }

        public void OnUpdate(ref SystemState state)
        {
            var spatial = SystemAPI.GetSingleton<Singleton>();
            spatial.agents.Clear();
            state.Dependency = new CollectJob { Agents = spatial.agents }.Schedule(state.Dependency);
        }

        internal struct Item
        {
            public Entity Entity;
            public NavigationLayers Layers;
            public AgentBody Body;
            public AgentShape Shape;
            public LocalTransform Transform;
        }

        partial struct CollectJob : IJobEntity
        {
            public List<Item> Agents;

            void Execute(Entity entity, in Agent agent, in AgentBody body, in AgentShape shape, in LocalTransform transform) =>
                Agents.Add(new Item { Entity = entity, Layers = agent.Layers, Body = body, Shape = shape, Transform = transform });
        }

        public partial struct Singleton : IComponentData
        {
            internal List<Item> agents;

            /// <summary>The most agents one query reports.</summary>
            public int QueryCapacity;

            /// <summary>Reports the agents on one of the layers whose cylinder (base at Position, XZ radius, height up Y) touches this one.</summary>
            public void QueryCylinder<T>(float3 position, float radius, float height, ref T action, NavigationLayers layers) where T : ISpatialQueryEntity =>
                QueryCylinder(position, radius, height, QueryCapacity, ref action, layers);

            public void QueryCylinder<T>(float3 position, float radius, float height, int capacity, ref T action, NavigationLayers layers) where T : ISpatialQueryEntity
            {
                int found = 0;
                foreach (var a in agents)
                {
                    if (found == capacity) return;
                    var p = a.Transform.Position;
                    if ((a.Layers & layers) == 0 || math.length(p.xz - position.xz) > radius + a.Shape.Radius) continue;
                    if (p.y > position.y + height || position.y > p.y + a.Shape.Height) continue;
                    found++;
                    action.Execute(a.Entity, a.Body, a.Shape, a.Transform);
                }
            }

            /// <summary>Reports the agents on one of the layers whose XY circle touches this one.</summary>
            public void QueryCircle<T>(float3 position, float radius, int capacity, ref T action, NavigationLayers layers) where T : ISpatialQueryEntity
            {
                int found = 0;
                foreach (var a in agents)
                {
                    if (found == capacity) return;
                    if ((a.Layers & layers) == 0 || math.length(a.Transform.Position.xy - position.xy) > radius + a.Shape.Radius) continue;
                    found++;
                    action.Execute(a.Entity, a.Body, a.Shape, a.Transform);
                }
            }
        }
    }
}
