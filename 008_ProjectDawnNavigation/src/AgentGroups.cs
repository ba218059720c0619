using Unity.Entities;
using UnityEngine.Scripting;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Pathing group is responsible to provide steering information to the locomotion system group.
    /// </summary>
    [UpdateInGroup(typeof(AgentSystemGroup))]
    [UpdateAfter(typeof(AgentSeekingSystemGroup))]
    public class AgentPathingSystemGroup : ComponentSystemGroup { [Preserve]public AgentPathingSystemGroup() {} }

    /// <summary>
    /// Displacement group is responsible to update <see cref="LocalTransform"/> position to calculated with steering.
    /// </summary>
    [UpdateInGroup(typeof(AgentSystemGroup))]
    [UpdateAfter(typeof(AgentLocomotionSystemGroup))]
    public class AgentDisplacementSystemGroup : ComponentSystemGroup { [Preserve]public AgentDisplacementSystemGroup() {} }

    /// <summary>
    /// Left for backwards compatibility.
    /// </summary>
    [UpdateInGroup(typeof(AgentDisplacementSystemGroup))]
    [System.Obsolete("AgentPositionSystemGroup is deprecated, please use AgentDisplacementSystemGroup!", false)]
    public class AgentPositionSystemGroup : ComponentSystemGroup { [Preserve]public AgentPositionSystemGroup() {} }

    /// <summary>
    /// Force group is responsible to calculate desired velocity direction.
    /// <para>
    /// Force systems would normally include avoidance to avoid collisions.
    /// </para>
    /// </summary>
    [UpdateInGroup(typeof(AgentSystemGroup))]
    [UpdateAfter(typeof(AgentPathingSystemGroup))]
    public class AgentForceSystemGroup : ComponentSystemGroup { [Preserve]public AgentForceSystemGroup() {} }

    /// <summary>
    /// Locomotion group is responsibile to update <see cref="Velocity"/> to calculate next displacement.
    /// </summary>
    [UpdateInGroup(typeof(AgentSystemGroup))]
    [UpdateAfter(typeof(AgentForceSystemGroup))]
    public class AgentLocomotionSystemGroup : ComponentSystemGroup { [Preserve]public AgentLocomotionSystemGroup() {} }

    /// <summary>
    /// Seeking group is responsible to update most agent structural changes.
    /// </summary>
    [UpdateInGroup(typeof(AgentSystemGroup))]
    [UpdateAfter(typeof(AgentActionSystemGroup))]
    public class AgentSeekingSystemGroup : ComponentSystemGroup { [Preserve]public AgentSeekingSystemGroup() {} }

    /// <summary>
    /// Action group updates after the spatial group and before the seeking group.
    /// </summary>
    [UpdateInGroup(typeof(AgentSystemGroup))]
    [UpdateAfter(typeof(AgentSpatialSystemGroup))]
    public class AgentActionSystemGroup : ComponentSystemGroup { [Preserve]public AgentActionSystemGroup() {} }
}
