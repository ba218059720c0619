// Stand-in for the part of the Agents Navigation package (ProjectDawn.Navigation) that is not in
// 008_ProjectDawnNavigation: the agent's body and the navigation layers.
using System;
using Unity.Entities;
using Unity.Mathematics;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// The agent's motion: Force is the steering direction for this step (length up to 1), Velocity the
    /// current velocity, Destination where it heads, RemainingDistance how far that is, IsStopped whether
    /// it stands still.
    /// </summary>
    [Serializable]
    public partial struct AgentBody : IComponentData
    {
        public float3 Force;
        public float3 Velocity;
        public float3 Destination;
        public float RemainingDistance;
        public bool IsStopped;
    }

    /// <summary>Layers an agent is on; a query with layers finds only agents sharing one of them.</summary>
    [Flags]
    public enum NavigationLayers
    {
        None = 0,
        Default = 1 << 0,
        Everything = -1,
    }
}
