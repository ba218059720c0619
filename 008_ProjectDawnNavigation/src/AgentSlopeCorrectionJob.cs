/*
 * Redirects an agent's force along the ground surface found by its raycast.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

namespace ProjectDawn.Navigation
{
    [BurstCompile]
    partial struct AgentSlopeCorrectionJob : IJobEntity
    {
        [ReadOnly]
        public NativeArray<RaycastHit> RaycastHits;

        public void Execute([EntityIndexInQuery] int index, ref AgentBody body, in LocalTransform transform)
        {
            var hit = RaycastHits[index];
            // An instance ID of zero means the ray hit nothing, so the force stays unchanged.
            if (hit.colliderInstanceID == 0)
                return;

            // Example: a force of (1,0,0) on a surface with normal (0.707,0.707,0) projects to
            // (0.5,-0.5,0) and becomes (0.707,-0.707,0) after normalization.
            var dir = math.normalizesafe(Vector3.ProjectOnPlane(body.Force, hit.normal));
            body.Force = dir;
        }
    }
}
