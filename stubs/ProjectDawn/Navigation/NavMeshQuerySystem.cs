// Stand-in for the Agents Navigation package's NavMesh query system (ProjectDawn.Navigation) and the
// path types its components hold. The NavMesh stand-in is plain, so moving a location puts it where it
// was asked to go, on the same polygon.
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine.Experimental.AI;

namespace ProjectDawn.Navigation
{
    [UpdateInGroup(typeof(AgentPathingSystemGroup))]
    public partial struct NavMeshQuerySystem : ISystem
    {
        public void OnCreate(ref SystemState state)
        {
            state.EntityManager.CreateSingleton(new Singleton());
        }

        public partial struct Singleton : IComponentData
        {
            public NavMeshWorld World => default;

            public NavMeshLocation MoveLocation(NavMeshLocation location, float3 target, int areaMask) => new NavMeshLocation(target, location.polygon);

            /// <summary>
            /// The agent went from polygon start to end: the path's polygons before end are dropped. False
            /// if it stayed on its polygon or left the path.
            /// </summary>
            public bool ProgressPath(ref DynamicBuffer<NavMeshNode> path, PolygonId start, PolygonId end)
            {
                if (start == end) return false;
                for (int i = 0; i < path.Length; i++)
                {
                    if (path[i].Value != end) continue;
                    path.RemoveRange(0, i);
                    return true;
                }
                return false;
            }
        }
    }

    /// <summary>Handle of a path query; the package's path systems set it and are not here.</summary>
    public partial struct NavMeshQueryHandle
    {
    }

    /// <summary>State of a path; the package's path systems set it and are not here.</summary>
    public enum NavMeshPathState
    {
    }

    /// <summary>An opening a NavMesh link is crossed through; the package's link systems fill it and are not here.</summary>
    public partial struct Portal
    {
    }
}
