/*
 * Defines the root agent group inside the fixed-step simulation group, so every nested agent group
 * advances on a fixed timestep.
 */
using UnityEngine.Scripting;
using UnityEngine;
using static Unity.Entities.EntityQueryBuilder;
using Unity.Entities;
using Unity.Transforms;
using Unity.Mathematics;

namespace ProjectDawn.Navigation
{
    [UpdateInGroup(typeof(FixedStepSimulationSystemGroup))]
    public class AgentSystemGroup : ComponentSystemGroup
    {
        [Preserve]
        protected override void OnUpdate()
        {
            // Updates the child systems; the override only adds Preserve.
            base.OnUpdate();
        }

        [Preserve]
        public AgentSystemGroup()
        {
        }
    }
}
