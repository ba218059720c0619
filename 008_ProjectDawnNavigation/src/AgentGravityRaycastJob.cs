/*
 * Moves each cylinder-shaped agent down by one frame's worth of gravity, then writes one downward
 * raycast command per agent, indexed by the agent's position in the query. The ray starts at the
 * middle of the agent's height and reaches its base, so a hit means the ground is within the
 * agent's lower half.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Prepares raycast commands and updates transform height.
    /// </summary>
    [BurstCompile]
    partial struct AgentGravityRaycastJob : IJobEntity
    {
        public NativeArray<RaycastCommand> RaycastCommands;
        public float DeltaTime;
        public float Gravity;

        public void Execute([EntityIndexInQuery] int index, ref LocalTransform transform, in AgentGrounding gravity, in AgentShape shape)
        {
            if (shape.Type != ShapeType.Cylinder)
                return;

            // The gravity value is treated as a displacement per second: with -9.81 and a step of
            // 0.02, the agent drops about 0.196 units this frame.
            transform.Position += new float3(0, Gravity, 0) * DeltaTime;

            // Example: height 2 puts the origin 1 unit above the position, and the ray length of 1
            // ends exactly at the position.
            var heightOffset = shape.Height * 0.5f;
            var rayOrigin = transform.Position + new float3(0, heightOffset, 0);
            RaycastCommands[index] = new RaycastCommand(rayOrigin, math.down(), new QueryParameters(unchecked((int)(gravity.Layers)), false, QueryTriggerInteraction.Ignore, false), heightOffset);
        }
    }
}
