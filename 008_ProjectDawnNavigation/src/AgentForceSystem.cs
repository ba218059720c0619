/*
 * Moves each agent entity every frame by turning its steering force into a velocity, position and
 * facing, in parallel over all matching entities. OnUpdate schedules the job with the frame's
 * delta time, chained onto the system's dependency. The job stops agents inside stopping distance,
 * slows them near the target when auto-braking is on, caps the force length at 1, eases velocity
 * toward force times speed, then moves and turns the transform.
 */
using System;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.AI;

namespace ProjectDawn.Navigation
{
    [Obsolete("AgentForceSystem is deprecated, please use AgentLocomotionSystem!", false)]
    [BurstCompile]
    [RequireMatchingQueriesForUpdate]
    [UpdateInGroup(typeof(AgentLocomotionSystemGroup))]
    public partial struct AgentForceSystem : ISystem
    {
        [BurstCompile]
        public void OnUpdate(ref SystemState state)
        {
            state.Dependency = new AgentForceJob
            {
                DeltaTime = state.WorldUnmanaged.Time.DeltaTime
            }.ScheduleParallel(state.Dependency);
        }

        [BurstCompile]
        private partial struct AgentForceJob : IJobEntity
        {
            public float DeltaTime;

            public void Execute(ref LocalTransform transform, ref AgentBody body, in AgentSteering steering, in AgentShape shape)
            {
                if (body.IsStopped)
                {
                    return;
                }

                var distance = body.RemainingDistance;
                // The 1e-3 margin catches agents left just outside stopping distance by float
                // error; once stopped they are skipped while IsStopped stays true.
                if (distance <= steering.StoppingDistance + 1e-3f)
                {
                    body.Velocity = 0;
                    body.IsStopped = true;
                    return;
                }

                var speed = steering.Speed;
                if (steering.AutoBreaking)
                {
                    var minDistance = shape.Radius * 2 + steering.StoppingDistance;
                    if (distance <= minDistance)
                    {
                        // Example: Speed 4, Radius 0.5, StoppingDistance 1 gives minDistance 2; at
                        // distance 1 the speed is lerp(1, 4, 0.5) = 2.5.
                        speed = math.lerp(steering.Speed * 0.25f, steering.Speed, distance / minDistance);
                    }
                }

                var force = math.length(body.Force);
                // Only forces longer than 1 are normalized; shorter ones keep their length, so
                // they scale the target velocity down.
                if (force > 1)
                {
                    body.Force = body.Force / force;
                }

                // Saturate caps the blend at 1, so a large DeltaTime times Acceleration sets
                // velocity to the target instead of overshooting it.
                body.Velocity = math.lerp(body.Velocity, body.Force * speed, math.saturate(DeltaTime * steering.Acceleration));

                var velocity = math.length(body.Velocity);
                if (velocity < 1e-3f)
                {
                    return;
                }

                // When this step would pass the remaining distance, the agent moves exactly that
                // far and its rotation is left unchanged this frame.
                if (velocity * DeltaTime > distance)
                {
                    transform.Position += body.Velocity / velocity * distance;
                    return;
                }
                else
                {
                    transform.Position += DeltaTime * body.Velocity;

                    if (shape.Type == ShapeType.Circle)
                    {
                        // Circle agents face within the XY plane; atan2(x, y) is measured from +Y,
                        // so it is negated to match RotateZ.
                        var angle = math.atan2(body.Velocity.x, body.Velocity.y);
                        transform.Rotation = math.slerp(transform.Rotation, quaternion.RotateZ(-angle), DeltaTime * steering.AngularSpeed);
                    }
                    if (shape.Type == ShapeType.Cylinder)
                    {
                        // Cylinder agents face within the XZ plane, with the angle measured from
                        // +Z around the Y axis.
                        var angle = math.atan2(body.Velocity.x, body.Velocity.z);
                        transform.Rotation = math.slerp(transform.Rotation, quaternion.RotateY(angle), DeltaTime * steering.AngularSpeed);
                    }
                }
            }
        }
    }
}
