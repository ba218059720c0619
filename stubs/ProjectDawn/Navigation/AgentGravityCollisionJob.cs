// Stand-in for the Agents Navigation package's AgentGravityCollisionJob (ProjectDawn.Navigation), the
// counterpart of AgentGravityRaycastJob: an agent whose downward ray hit ground stands on the hit point.
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;

namespace ProjectDawn.Navigation
{
    [BurstCompile]
    partial struct AgentGravityCollisionJob : IJobEntity
    {
        /// <summary>Indexed by the entity-in-query index the raycast commands were filled with.</summary>
        [ReadOnly]
        public NativeArray<RaycastHit> RaycastHits;

        public void Execute([EntityIndexInQuery] int index, ref LocalTransform transform)
        {
            var hit = RaycastHits[index];
            if (hit.colliderInstanceID == 0)
                return;
            transform.Position.y = hit.point.y;
        }
    }
}
