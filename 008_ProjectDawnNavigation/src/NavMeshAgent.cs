/*
 * Declares navmesh pathing data: an ECS component with an agent's query settings, state and
 * locations, plus enums for query status, agent shape, sonar avoidance mode and straight-path
 * vertex flags.
 */
using ProjectDawn.LocalAvoidance;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine.Experimental.AI;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Enableable, so it can be toggled per entity without adding or removing the component.
    /// </summary>
    public struct NavMeshPath : IComponentData, IEnableableComponent
    {
        public NavMeshPathState State;
        public NavMeshQueryHandle QueryHandle;
        public int AgentTypeId;
        public int AreaMask;
        public bool AutoRepath;
        public Grounded Grounded;
        public bool OptimizePath;
        public float3 MappingExtent;
        public NavMeshLocation Location;
        public NavMeshLocation EndLocation;
    }

    public enum NavMeshQueryStatus
    {
        None,
        Allocated,
        InProgress,
        Failed,
        /// <summary>
        /// Obsolete with error set, so any use of this member fails to compile.
        /// </summary>
        [System.Obsolete("This enum Finished is obsolete, please use FinishedFullPath or FinishedPartialPath", true)]
        Finished,
        FinishedFullPath,
        FinishedPartialPath,
        Free,
    }

    public enum ShapeType
    {
        Circle = 0,
        Cylinder = 1,
    }

    public enum SonarAvoidMode
    {
        Default = 0,
        // Ignore agents that are behind us.
        IgnoreBehindAgents = 3,
    }

    /// <summary>
    /// Values combine bitwise, e.g. Start | OffMeshConnection gives 0x05.
    /// </summary>
    [System.Flags]
    public enum StraightPathFlags
    {
        Start = 0x01,                // The vertex is the start position.
        End = 0x02,                // The vertex is the end position.
        OffMeshConnection = 0x04                 // The vertex is start of an off-mesh link.
    }
}
