/*
 * Keeps an empty, obsolete transform group nested inside the locomotion group, so systems still
 * targeting it compile with only a warning and update during locomotion.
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
    /// <para>Agent transform update group including all locomotion types.</para>
    /// </summary>
    [UpdateInGroup(typeof(AgentLocomotionSystemGroup))]
    [Obsolete("AgentTransformSystemGroup is deprecated, please use AgentLocomotionSystemGroup!", false)]
    public class AgentTransformSystemGroup : ComponentSystemGroup
    {
        /// <summary>
        /// Preserve keeps this parameterless constructor from being stripped from builds.
        /// </summary>
        [Preserve]
        public AgentTransformSystemGroup()
        {
        }
    }
}
