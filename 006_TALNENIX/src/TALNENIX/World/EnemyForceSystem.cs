/*
 * Moves dungeon enemies each frame by writing LocalTransform directly; the system runs only while
 * an entity with DungeonECSTag exists. Each agent goes through fixed stages in order: knockback
 * from the pushable impact, then the freeze check, then stop and arrival checks, then a speed cap
 * with optional braking, and finally velocity smoothing and a position step clamped to the goal. A
 * pushed agent still slides while frozen, because knockback runs before the freeze check.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using ProjectDawn.Navigation;
using ProjectDawn.Navigation.Hybrid;

namespace TALNENIX.World
{
    [UpdateInGroup(typeof(AgentLocomotionSystemGroup))]
    [BurstCompile]
    [RequireMatchingQueriesForUpdate]
    public partial struct EnemyForceSystem : ISystem
    {
        /// <summary>
        /// Reads the frame's delta time once and schedules the job in parallel, chained onto the
        /// existing dependency.
        /// </summary>
        [BurstCompile]
        public void OnUpdate(ref SystemState state)
        {
            state.Dependency = new EnemyForceJob()
            {
                DeltaTime = state.WorldUnmanaged.Time.DeltaTime,
            }.ScheduleParallel(state.Dependency);
        }

        public void OnCreate(ref SystemState state)
        {
            // Keeps the system idle until some entity carries DungeonECSTag.
            state.RequireForUpdate<DungeonECSTag>();
        }
        public void OnDestroy(ref SystemState state) { }

        [BurstCompile]
        private partial struct EnemyForceJob : IJobEntity
        {
            /// <summary>
            /// Frame time in seconds, copied into the job because the job has no access to world
            /// time.
            /// </summary>
            public float DeltaTime;

            public void Execute(
                ref LocalTransform transform,
                ref AgentBody body,
                ref PushableEntity pushable,
                in EnemySteering steering,
                in EnemyFrozenState frozenState,
                in AgentShape shape)
            {
                // 【流派 A：数值击飞动量】
                // 逻辑：如果正在被击飞 (Impact 足够大)，则直接按 Impact 位移坐标，
                // 并通过 math.lerp 快速衰减动量，同时清零 AgentBody.Velocity。
                if (math.lengthsq(pushable.Impact) > 0.04f)
                {
                    // 输入数据校验：如果外部系统输入了带有 NaN/Inf 的脏向量，立即截断动量，防止大面积 NaN 传染崩溃。
                    float3 currentImpact = pushable.Impact;
                    // The impact branch needs a length above 0.2 (squared 0.04), and a non-finite
                    // impact is dropped before it can move the agent.
                    if (math.all(math.isfinite(currentImpact)))
                    {
                        // The agent moves by the impact before it decays. With DeltaTime 0.02 the
                        // decay factor is 0.2, so the impact keeps 80% of its size each frame.
                        transform.Position += DeltaTime * currentImpact;
                    }
                    else
                    {
                    pushable.Impact = float3.zero;
                    pushable.IsPushing = false;
                    return;
                    }

                    // 按 DeltaTime 衰减动量。
                    pushable.Impact = math.lerp(currentImpact, float3.zero, math.saturate(DeltaTime * 10f));

                    // 标记受击状态
                    pushable.IsPushing = true;
                    
                    // 清除导航系统的动量
                    body.Velocity = float3.zero;
                }
                else
                {
                    // A weak leftover impact is zeroed so it can't cause slow drift, and this also
                    // clears the pushing flag.
                    pushable.Impact = float3.zero;
                    pushable.IsPushing = false;
                }

                // [决策理由]：冰冻状态需要敌人完全停止，不能站定时继续接收动力学更新。
                //             放在击飞处理之后，冻结期间的推挤/Knockback 不受影响。
                if (frozenState.IsFrozen)
                {
                    // Freezing halts navigation velocity only, since knockback has already been
                    // applied above.
                    body.Velocity = float3.zero;
                    return;
                }

                // [决策理由]：击飞中的敌人跳过速度重建，本帧不做寻路位移。
                if (pushable.IsPushing)
                    return;

                // --- 2. 自定义物理移动流转 ---
                // 注意：此处完全重构了引擎标准寻路逻辑！
                if (body.IsStopped)
                {
                    // IsStopped is set on arrival further down, and this job never clears it.
                    body.Velocity = float3.zero;
                    return;
                }

                // 【流派 B：阿修罗 QoL 减速刹车】
                // 计算剩余距离，当接近目标点时，强制平滑刹车减速
                float distToGoal = body.RemainingDistance;
                // Arrival allows a 0.01 tolerance beyond the stopping distance.
                if (distToGoal <= steering.StoppingDistance + 0.01f)
                {
                    body.Velocity = float3.zero;
                    body.IsStopped = true;
                    return;
                }

                float currentMaxSpeed = steering.Speed;
                if (steering.AutoBreaking)
                {
                    // Braking zone example: with radius 0.5 and stopping distance 1, safeRadius is
                    // 2. At distance 1.5 the factor is lerp(0.2, 1, 0.75) = 0.8 of full speed.
                    float safeRadius = shape.Radius * 2.0f + steering.StoppingDistance;
                    if (distToGoal <= safeRadius)
                    {
                        float brakingFactor = math.lerp(0.2f, 1.0f, math.saturate(distToGoal / safeRadius));
                        currentMaxSpeed = steering.Speed * brakingFactor;
                    }
                }

                // --- 3. 速度平滑插值 ---
                // 平滑过渡而非直接赋值
                float magnitude = math.length(body.Force);
                // Force is normalised only when its length is above 1, so weaker steering still
                // gives a lower target speed.
                if (magnitude > 1.0f)
                {
                    body.Force /= magnitude;
                }

                // 按 DeltaTime 平滑过渡到目标速度，避免突转。
                body.Velocity = math.lerp(
                    body.Velocity,
                    body.Force * currentMaxSpeed,
                    math.saturate(DeltaTime * 10f)
                );

                float currentSpeed = math.length(body.Velocity);
                // A near-zero velocity makes no move, which also keeps the division below away
                // from zero.
                if (currentSpeed < 0.001f)
                {
                    return;
                }

                // --- 4. 直接执行 Transform 坐标偏移 ---
                // 直接修改 Position 坐标，并检查 NaN。
                if (currentSpeed * DeltaTime > distToGoal)
                {
                    // Trims the last step so it lands on the goal. For example, speed 5 with
                    // DeltaTime 0.1 would move 0.5, but with 0.3 remaining the agent moves 0.3
                    // along its heading and stops.
                    float3 finalStep = (body.Velocity / currentSpeed) * distToGoal;
                    // 脏数据防御检查
                    if (math.all(math.isfinite(finalStep)))
                    {
                        transform.Position += finalStep;
                    }
                    // The agent counts as arrived even if the trimmed step was non-finite and
                    // skipped.
                    body.Velocity = float3.zero;
                    body.IsStopped = true; // 到达目标
                }
                else
                {
                    float3 finalStep = DeltaTime * body.Velocity;
                    // 脏数据防御检查
                    if (math.all(math.isfinite(finalStep)))
                    {
                        transform.Position += finalStep;
                    }
                }
            }
        }
    }
}
