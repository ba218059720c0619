/*
 * Declares an empty system group nested inside the agent system group, so systems placed in it
 * update with that group.
 */
using UnityEngine.Scripting;
using UnityEngine;
using static Unity.Entities.EntityQueryBuilder;
using Unity.Entities;
using Unity.Transforms;
using Unity.Mathematics;

namespace ProjectDawn.Navigation
{
    [UpdateInGroup(typeof(AgentSystemGroup))]
    public class AgentSpatialSystemGroup : ComponentSystemGroup
    {
        /// <summary>
        /// Preserve keeps this parameterless constructor from being stripped from builds.
        /// </summary>
        [Preserve]
        public AgentSpatialSystemGroup()
        {
        }
    }
}
