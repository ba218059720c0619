// Stand-in for the Agents Navigation package's collider system (ProjectDawn.Navigation): here only the
// point in the displacement group that NavMeshDisplacementSystem is ordered after.
using Unity.Entities;

namespace ProjectDawn.Navigation
{
    [UpdateInGroup(typeof(AgentDisplacementSystemGroup))]
    public partial struct AgentColliderSystem : ISystem
    {
    }
}
