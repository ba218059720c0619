/*
 * Keeps an empty, obsolete group nested inside the seeking group, so systems still targeting it
 * compile with only a warning and update during seeking.
 */
using System;
using UnityEngine.Scripting;
using UnityEngine;
using static Unity.Entities.EntityQueryBuilder;
using Unity.Entities;
using Unity.Transforms;
using Unity.Mathematics;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Systems related to steering behavior.
    /// </summary>
    [UpdateInGroup(typeof(AgentSeekingSystemGroup))]
    [Obsolete("AgentSteeringSystemGroup is deprecated, please use AgentSeekingSystemGroup!", false)]
    public class AgentSteeringSystemGroup : ComponentSystemGroup
    {
        /// <summary>
        /// Preserve keeps this constructor from being stripped.
        /// </summary>
        [Preserve]
        public AgentSteeringSystemGroup()
        {
        }
    }
}
