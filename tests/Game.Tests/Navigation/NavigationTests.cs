/*
 * Drives the navigation package's systems through a world built from every system in that
 * package's assembly. Each test creates entities with the components a system reads, steps the
 * engine once or many times, and checks what the systems wrote into components and transforms. The
 * helpers chain component adds: Agent gives a standing cylinder body, and Mover replaces its
 * destination and adds steering. Two tests work differently: one checks the update order of the
 * agent system groups with probe systems that log to a shared list, and one calls two geometry
 * helpers directly.
 */
using System.Collections.Generic;
using ProjectDawn.Navigation;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.Experimental.AI;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Navigation
{
    /// <summary>ProjectDawn's agent navigation: each system run through the default world as the player loop updates it.</summary>
    public class NavigationTests : EngineTest
    {
        /// <summary>
        /// Built for each test from the systems in AgentBody's assembly; every Em call below goes
        /// to this world's entity manager.
        /// </summary>
        readonly World world;
        EntityManager Em => world.EntityManager;

        public NavigationTests()
        {
            world = DefaultWorldInitialization.Initialize("Navigation", typeof(AgentBody).Assembly);
        }

        /// <summary>
        /// Passes when the points are closer than the tolerance in straight-line distance, so small
        /// errors on several axes still fail once together they pass 1e-4.
        /// </summary>
        static void Near(float3 expected, float3 actual, float tolerance = 1e-4f) =>
            Assert.True(math.distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");

        /// <summary>
        /// Returns the entity so adds can be chained. If the entity already has T, Entities'
        /// AddComponentData only sets the new value, and Mover relies on this to replace the
        /// destination.
        /// </summary>
        Entity With<T>(Entity e, T component) where T : IComponentData
        {
            Em.AddComponentData(e, component);
            return e;
        }

        /// <summary>An agent body with a cylinder shape at a position.</summary>
        Entity Agent(float3 position, float height = 2f)
        {
            // The destination equals the start, so an agent made here has nowhere to go unless a
            // later add replaces the body.
            var e = With(Em.CreateEntity(), LocalTransform.FromPosition(position));
            With(e, new Agent { Layers = NavigationLayers.Default });
            With(e, new AgentShape { Radius = 0.5f, Height = height, Type = ShapeType.Cylinder });
            return With(e, new AgentBody { Destination = position });
        }

        Entity Mover(float3 from, float3 to, float height = 2f)
        {
            var e = Agent(from, height);
            // This overwrites the standing body from Agent and keeps its shape and layers. A speed
            // of 2 with a stopping distance of 0.1 sets the arrival bounds checked later.
            With(e, new AgentBody { Destination = to });
            return With(e, new AgentSteering { Speed = 2f, Acceleration = 10f, AngularSpeed = 5f, StoppingDistance = 0.1f });
        }

        [Fact]
        public void NavMeshDataIsRegisteredAndItsInstanceRemovedWhenTheDataGoes()
        {
            var e = Em.CreateEntity();
            Em.AddSharedComponentManaged(e, new NavMeshData { Value = new UnityEngine.AI.NavMeshData() });
            With(e, LocalTransform.FromPosition(new float3(1, 0, 2)));
            // The first step should attach a NavMeshDataInstance whose instance is valid.
            Engine.Step();
            var instance = Em.GetComponentData<NavMeshDataInstance>(e).Value;
            Assert.True(instance.valid);

            Em.DestroyEntity(e);
            Assert.True(Em.Exists(e)); // the cleanup component holds it until the system lets the instance go
            Engine.Step();
            Assert.False(instance.valid);
            Assert.False(Em.Exists(e));
        }

        [Fact]
        public void SeekingPointsTheForceAtTheDestination()
        {
            // Only a transform, a body and steering are given here, with no shape or Agent
            // component.
            var e = With(Em.CreateEntity(), LocalTransform.FromPosition(0));
            With(e, new AgentBody { Destination = new float3(3, 0, 4) });
            With(e, new AgentSteering { Speed = 1f });
            Engine.Step();
            var body = Em.GetComponentData<AgentBody>(e);
            // The destination (3, 0, 4) lies 5 away, so the unit direction is (3/5, 0, 4/5) =
            // (0.6, 0, 0.8), and RemainingDistance reads the full 5.
            Near(new float3(0.6f, 0, 0.8f), body.Force);
            Assert.Equal(5f, body.RemainingDistance, 4);
        }

        [Fact]
        public void OverlappingAgentsArePushedApart()
        {
            var separation = new AgentSeparation { Radius = 0.5f, Weight = 1f, Layers = NavigationLayers.Default };
            // The centres sit 0.5 apart on x, closer than the two 0.5 radii add up to. Each body
            // gets a unit push away from the other: a towards -x, b towards +x.
            var a = With(Agent(0), separation);
            var b = With(Agent(new float3(0.5f, 0, 0)), separation);
            Engine.Step();
            Near(new float3(-0.5f, 0, 0), Em.GetComponentData<AgentBody>(a).Force);
            Near(new float3(0.5f, 0, 0), Em.GetComponentData<AgentBody>(b).Force);
        }

        [Fact]
        public void AgentsOnACollisionCourseSteerOffIt()
        {
            var avoid = new AgentReciprocalAvoid { Radius = 5f, Layers = NavigationLayers.Default };
            var locomotion = new AgentLocomotion { Speed = 2f };
            // The ±0.01 z offsets keep the two paths from being exactly head-on, so the avoidance
            // has a side to turn to.
            var a = With(With(Mover(new float3(-3, 0, 0.01f), new float3(3, 0, 0.01f)), avoid), locomotion);
            var b = With(With(Mover(new float3(3, 0, -0.01f), new float3(-3, 0, -0.01f)), avoid), locomotion);
            // closest keeps the smallest gap over all 300 steps; steeredOffAt keeps the gap at the
            // first step where a's velocity gets a z part.
            float closest = float.MaxValue, steeredOffAt = 0f;
            for (int i = 0; i < 300; i++)
            {
                Engine.Step();
                var distance = math.distance(Em.GetComponentData<LocalTransform>(a).Position, Em.GetComponentData<LocalTransform>(b).Position);
                closest = math.min(closest, distance);
                var velocity = Em.GetComponentData<AgentBody>(a).Velocity;
                // Avoidance must stay in the XZ plane, so no step may give a vertical velocity.
                Assert.Equal(0f, velocity.y);
                if (steeredOffAt == 0f && velocity.z != 0f) steeredOffAt = distance;
            }
            // Two cylinders of radius 0.5 touch at a gap of 1, so the gap must stay above 0.95.
            Assert.True(closest > 0.95f, $"the agents came within {closest}");
            Assert.True(steeredOffAt > 4f, $"a began to steer off only {steeredOffAt} from b"); // b is within a's avoidance radius from the start
            // After turning aside, each agent must still get past 2.5 on its way to the far side.
            Assert.True(Em.GetComponentData<LocalTransform>(a).Position.x > 2.5f);
            Assert.True(Em.GetComponentData<LocalTransform>(b).Position.x < -2.5f);
        }

        [Fact]
        public void FlockMembersAreDrawnTogetherAndAligned()
        {
            var leader = With(Em.CreateEntity(), LocalTransform.FromPosition(0));
            // The two members sit one unit above and below the leader and move along +x at speeds
            // 1 and 2.
            var up = With(With(Em.CreateEntity(), LocalTransform.FromPosition(new float3(0, 1, 0))), new AgentBody { Velocity = new float3(1, 0, 0) });
            var down = With(With(Em.CreateEntity(), LocalTransform.FromPosition(new float3(0, -1, 0))), new AgentBody { Velocity = new float3(2, 0, 0) });
            var group = With(Em.CreateEntity(), new FlockGroup { LeaderEntity = leader, Radius = 5f, Cohesion = 0.3f, Alignment = 0.2f });
            var members = Em.AddBuffer<FlockEntity>(group);
            members.Add(new FlockEntity { Value = up });
            members.Add(new FlockEntity { Value = down });
            Engine.Step();
            // Velocities (1, 0, 0) and (2, 0, 0) average to a direction along +x.
            Near(new float3(1, 0, 0), Em.GetComponentData<FlockGroup>(group).AverageDirection);
            // The leader and the members' mean both lie at the origin. Cohesion pulls up by -y and
            // down by +y with weight 0.3, and alignment adds 0.2 along +x. Up's force is (0.2,
            // -0.3, 0) divided by √0.13 ≈ 0.361; down's mirrors it.
            Near(math.normalizesafe(new float3(0.2f, -0.3f, 0)), Em.GetComponentData<AgentBody>(up).Force);
            Near(math.normalizesafe(new float3(0.2f, 0.3f, 0)), Em.GetComponentData<AgentBody>(down).Force);
        }

        [Fact]
        public void LocomotionMovesTheAgentAndStopsItOnArrival()
        {
            // One step must already move the agent along x; it then has up to 300 steps to be
            // marked stopped.
            var e = Mover(0, new float3(2, 0, 0));
            Engine.Step();
            Assert.True(Em.GetComponentData<LocalTransform>(e).Position.x > 0f);
            Assert.True(Engine.RunUntil(() => Em.GetComponentData<AgentBody>(e).IsStopped, 300));
            Assert.Equal(float3.zero, Em.GetComponentData<AgentBody>(e).Velocity);
            // With a stopping distance of 0.1, the agent may stop up to about 0.1 short of x = 2
            // but never past it.
            Assert.InRange(Em.GetComponentData<LocalTransform>(e).Position.x, 1.899f, 2f);
        }

        [Fact]
        public void AnAgentFallsUnderGravityAndLandsOnAHit()
        {
            // The raycast hook hits the plane y = 0 only when the ray starts at or above it and is
            // long enough to reach it. The hit point lies straight under the start.
            Physics.StandInRaycast = c => c.from.y >= 0f && c.from.y - c.distance <= 0f
                ? new RaycastHit { point = new Vector3(c.from.x, 0f, c.from.z), normal = Vector3.up, colliderInstanceID = 1 }
                : (RaycastHit?)null;
            var e = With(Agent(new float3(0, 1, 0)), new AgentGrounding { Layers = ~0 });
            Engine.Step();
            // One step of falling from y = 1 should lower the agent by 9.81 / 60 ≈ 0.1635, to
            // about 0.8365.
            Assert.Equal(1f - 9.81f / 60f, Em.GetComponentData<LocalTransform>(e).Position.y, 4);
            Engine.Run(10);
            // Ten more steps bring it to the hit point, where it rests at exactly 0 and does not
            // pass below.
            Assert.Equal(0f, Em.GetComponentData<LocalTransform>(e).Position.y);
        }

        [Fact]
        public void AnAgentIsKeptOnItsNavMeshLocation()
        {
            var e = Agent(new float3(0.5f, 0.25f, 0));
            With(e, new AgentBody { Velocity = new float3(2, 0, 0) });
            // The stored location starts at the origin on polygon 1, away from the agent's
            // transform.
            With(e, new NavMeshPath { Location = new NavMeshLocation(Vector3.zero, new PolygonId(1)), Grounded = Grounded.XZ });
            Em.AddBuffer<NavMeshNode>(e);
            Engine.Step();
            // After one step the location has moved to the agent's position, y included.
            Near(new float3(0.5f, 0.25f, 0), Em.GetComponentData<NavMeshPath>(e).Location.position);
            // The velocity keeps its length of 2 but now points along (0.5, 0.25, 0) normalized.
            Near(math.normalizesafe(new float3(0.5f, 0.25f, 0)) * 2f, Em.GetComponentData<AgentBody>(e).Velocity);
        }

        /// <summary>
        /// Static, so every probe system writes to the same list; the test clears it just before
        /// the step it checks.
        /// </summary>
        static readonly List<string> Order = new List<string>();

        /// <summary>
        /// Each probe only records its group's name, and there is one probe per group, so the list
        /// shows the order the groups update in.
        /// </summary>
        [UpdateInGroup(typeof(AgentDisplacementSystemGroup))] struct DisplacementProbe : ISystem { public void OnUpdate(ref SystemState s) => Order.Add("Displacement"); }
        [UpdateInGroup(typeof(AgentLocomotionSystemGroup))] struct LocomotionProbe : ISystem { public void OnUpdate(ref SystemState s) => Order.Add("Locomotion"); }
        [UpdateInGroup(typeof(AgentForceSystemGroup))] struct ForceProbe : ISystem { public void OnUpdate(ref SystemState s) => Order.Add("Force"); }
        [UpdateInGroup(typeof(AgentPathingSystemGroup))] struct PathingProbe : ISystem { public void OnUpdate(ref SystemState s) => Order.Add("Pathing"); }
        [UpdateInGroup(typeof(AgentSeekingSystemGroup))] struct SeekingProbe : ISystem { public void OnUpdate(ref SystemState s) => Order.Add("Seeking"); }
        [UpdateInGroup(typeof(AgentActionSystemGroup))] struct ActionProbe : ISystem { public void OnUpdate(ref SystemState s) => Order.Add("Action"); }
        [UpdateInGroup(typeof(AgentSpatialSystemGroup))] struct SpatialProbe : ISystem { public void OnUpdate(ref SystemState s) => Order.Add("Spatial"); }

        [Fact]
        public void AgentSystemsRunInTheOrderTheirGroupsGive()
        {
            // The probes are placed in the groups named by their UpdateInGroup attributes.
            DefaultWorldInitialization.AddSystemsToRootLevelSystemGroups(world, new[]
            {
                typeof(DisplacementProbe), typeof(LocomotionProbe), typeof(ForceProbe), typeof(PathingProbe),
                typeof(SeekingProbe), typeof(ActionProbe), typeof(SpatialProbe),
            });
            // Cleared after the systems are added, so only this step's entries are compared.
            Order.Clear();
            Engine.Step();
            Assert.Equal(new[] { "Spatial", "Action", "Seeking", "Pathing", "Force", "Locomotion", "Displacement" }, Order);
        }

        [Fact]
        public void SegmentHelpersFindTheClosestPoints()
        {
            // The first segment runs along x through the origin, the second along y at z = 1. They
            // pass over each other at x = y = 0, one unit apart, and the call returns true.
            Assert.True(GeometryUtils.SegmentSegmentCPA(out var c0, out var c1, new float3(-1, 0, 0), new float3(1, 0, 0), new float3(0, -1, 1), new float3(0, 1, 1)));
            Assert.Equal(float3.zero, c0);
            Assert.Equal(new float3(0, 0, 1), c1);
            // Projecting the origin onto direction (1, 1, 0) from (2, 0, 0) gives (-2, 0, 0)·(1,
            // 1, 0) = -2, a negative parameter, so the result clamps to the start point.
            Assert.Equal(new float3(2, 0, 0), GeometryUtils.ClosestPointOnSegment(0, new float3(2, 0, 0), new float3(3, 1, 0)));
        }
    }
}
