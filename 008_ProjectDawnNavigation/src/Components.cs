using UnityEngine;
using Unity.Mathematics;
using Unity.Entities;
using UnityEngine.AI;
using UnityEngine.Experimental.AI;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Agent component represents agent's shape, that affects surrounding agents.
    /// </summary>
    public struct Agent : IComponentData
    {
        /// <summary>
        /// Types of shape agent has.
        /// </summary>
        public NavigationLayers Layers;
    }

    /// <summary>
    /// Agent component represents agent's shape, that affects surrounding agents.
    /// </summary>
    public struct AgentCollider : IComponentData, IEnableableComponent
    {
        /// <summary>
        /// Types of shape agent has.
        /// </summary>
        public NavigationLayers Layers;
    }

    /// <summary>
    /// Component that enables surface normal grounding to all underlying surfaces.
    /// </summary>
    public struct AgentGrounding : IComponentData, IEnableableComponent
    {
        /// <summary>
        /// Surface layers the agent is interested in.
        /// Having <see cref="Grounded.None"/> will filter out all underlying surfaces and is considered as misconfiguration.
        /// </summary>
        public LayerMask Layers;
    }
    
    /// <summary>
    /// Grounding mode of an agent. Byte-backed to keep components small.
    /// </summary>
    public enum Grounded : byte
    {
        /// <summary>
        /// No grounding to any surface.
        /// </summary>
        None,
        
        /// <summary>
        /// Causes agent to be grounded to surface.
        /// </summary>
        XYZ,
        
        /// <summary>
        /// Causes agent to be grounded to surface only in XZ, taking surface as flat platform with gravity.
        /// </summary>
        XZ,
    }

    /// <summary>
    /// <para>Locomotion is a component dedicated to locomotion controls.</para>
    /// This component is useful if you already have navigation system and only need locomotion part.
    /// </summary>
    [System.Serializable]
    public struct AgentLocomotion : IComponentData
    {
        /// <summary>
        /// Units per second.
        /// This can be modified by <see cref="NavMeshAreaCost"/>.
        /// </summary>
        public float Speed;

        /// <summary>
        /// Units per second.
        /// </summary>
        public float Acceleration;

        /// <summary>
        /// Radians per second.
        /// </summary>
        public float AngularSpeed;

        /// <summary>
        /// A distance between agent and destination, at which agent is considered as arrived.
        /// </summary>
        public float StoppingDistance;
        
        /// <summary>
        /// If agent should brake when close to corners based on <see cref="StoppingDistance"/>.
        /// </summary>
        public bool AutoBreaking;
    }

    /// <summary>
    /// <para>Agent can avoid other agents using <seealso cref="AgentReciprocalAvoid"/> component.</para>
    /// This implementation is based on Optimal Reciprocal Collision Avoidance (ORCA) algorithm.
    /// </summary>
    public struct AgentReciprocalAvoid : IComponentData
    {
        /// <summary>
        /// Agent collision radius.
        /// </summary>
        public float Radius;

        /// <summary>
        /// Collider layers this agent cannot avoid.
        /// </summary>
        public NavigationLayers Layers;
    }
    
    /// <summary>
    /// <para>Agent can slow down when close to obstacle using <seealso cref="AgentSonarAvoid"/> component.</para>
    /// This implementation is based on Sonar pattern.
    /// </summary>
    public struct AgentSonarAvoid : IComponentData, IEnableableComponent
    {
        /// <summary>
        /// Radius of sonar fans.
        /// </summary>
        public float Radius;

        /// <summary>
        /// Initial sonar angle.
        /// </summary>
        public float Angle;

        /// <summary>
        /// Maximum centre angle.
        /// Use negative value to leave default.
        /// </summary>
        public float MaxAngle;

        /// <summary>
        /// Determines mode of particular sample.
        /// </summary>
        public SonarAvoidMode Mode;
        
        /// <summary>
        /// Determines if agent should stop if all sonar paths are obstructed immediately (<see cref="SonarAvoidMode.Casual"/> and if using multi hit <see cref="SonarAvoidMode.Predictive"/>).
        /// </summary>
        public bool BlockedStop;

        /// <summary>
        /// Collider layers this agent cannot avoid.
        /// </summary>
        public NavigationLayers Layers;
    }
    
    /// <summary>
    /// Cleanup component, so the entity is kept until this is removed, which leaves room to release
    /// the stored Unity NavMesh data instance after the entity is destroyed.
    /// </summary>
    public struct NavMeshDataInstance : IComponentData, ICleanupComponentData
    {
        /// <summary>
        /// Handle to a NavMesh data instance added to Unity's NavMesh system.
        /// </summary>
        public UnityEngine.AI.NavMeshDataInstance Value;
    }
    
    
    /// <summary>
    /// Custom agent that use link to traverse
    /// </summary>
    public struct NavMeshLinkTraversal : IComponentData
    {
        /// <summary>
        /// Polygon where the link crossing begins.
        /// </summary>
        public PolygonId StartPolygon;
        /// <summary>
        /// Polygon where the link crossing ends.
        /// </summary>
        public PolygonId EndPolygon;
        /// <summary>
        /// Portals used when the link is crossed by seeking.
        /// </summary>
        public LinkTraversalSeek Seek;
    }
    
    /// <summary>
    /// Custom agent that use Navmesh link to traverse
    /// </summary>
    public struct LinkTraversalSeek : IComponentData
    {
        /// <summary>
        /// Portal the agent enters the link through.
        /// </summary>
        public Portal Start;
        /// <summary>
        /// Portal the agent leaves the link through.
        /// </summary>
        public Portal End;
    }
    
    /// <summary>
    /// Tracks the agent's NavMesh location together with a radius around it.
    /// </summary>
    public struct NavMeshBoundary : IComponentData
    {
        public NavMeshLocation Location;
        public float Radius;
    }
    
    /// <summary>
    /// Polygons of the agent's current path on the NavMesh, held as a dynamic buffer per entity.
    /// </summary>
    public struct NavMeshNode : IBufferElementData
    {
        public PolygonId Value;
    }
    
    /// <summary>
    /// Zero inline capacity keeps this buffer out of the chunk and stores it on the heap. This
    /// suits agents without per-area costs, whose buffer may stay empty.
    /// </summary>
    [InternalBufferCapacity(0)]
    public struct NavMeshAreaCost : IBufferElementData
    {
        /// <summary>
        /// Cost of one NavMesh area, which can modify agent speed as noted on
        /// AgentLocomotion.Speed.
        /// </summary>
        public float Value;
    }
    
    /// <summary>
    /// <para>Agent can steer using <seealso cref="AgentSteering"/> component.</para>
    /// This component is useful if you already have navigation system and only need steering part.
    /// </summary>
    [System.Obsolete("AgentSteering is deprecated, please use AgentLocomotion!")]
    public struct AgentSteering : IComponentData
    {
        /// <summary>
        /// Units per second.
        /// This can be modified by <see cref="NavMeshAreaCost"/>.
        /// </summary>
        public float Speed;

        /// <summary>
        /// Units per second.
        /// </summary>
        public float Acceleration;

        /// <summary>
        /// Radians per second.
        /// </summary>
        public float AngularSpeed;

        /// <summary>
        /// A distance between agent and destination, at which agent is considered as arrived.
        /// </summary>
        public float StoppingDistance;
        
        /// <summary>
        /// If agent should brake when close to corners based on <see cref="StoppingDistance"/>.
        /// </summary>
        public bool AutoBreaking;
    }
    
    /// <summary>
    /// <para>Force agent can avoid other agents using <seealso cref="AgentSeparation"/> component.</para>
    /// </summary>
    public struct AgentSeparation : IComponentData, IEnableableComponent
    {
        /// <summary>
        /// Distance at which agents will not avoid each other.
        /// </summary>
        public float Radius;

        /// <summary>
        /// Weight is used for weighting agents close to each other on different elevations.
        /// Order of separation for agent with smaller or equal elevation is Higher -> Lower, else Lower -> Higher within weighted vertical distance between elevations.
        /// Use lower weight to make vertical distance more effective.
        /// </summary>
        public float Weight;
        
        /// <summary>
        /// Only layers which are included into <see cref="AgentSeparation.Radius"/> are affected by this.
        /// </summary>
        public NavigationLayers Layers;
    }
    
    /// <summary>
    /// Enableable, so smart stopping can be switched off per agent without structural change.
    /// </summary>
    public struct AgentSmartStop : IComponentData, IEnableableComponent
    {
        public HiveMindStop HiveMindStop;
        public GiveUpStop GiveUpStop;
    }
    
    /// <summary>
    /// Progress goes with the destination it was measured for. A stored destination that differs
    /// from the current one marks the progress as belonging to another target.
    /// </summary>
    public struct GiveUpStopTimer : IComponentData
    {
        public float Progress;
        public float3 Destination;
    }

    /// <summary>
    /// Should be used internally for avoids and forces.
    /// Add this component to have a flock attached to your avoids and forces.
    /// </summary>
    public struct FlockGroup : IComponentData
    {
        /// <summary>
        /// Entity the flock forms around.
        /// </summary>
        public Entity LeaderEntity;
        public float Radius;
        public float Cohesion;
        public float Alignment;
        
        /// <summary>
        /// Average of member positions, as the name says. It is stored on the group rather than on
        /// each member.
        /// </summary>
        public float3 AveragePositions;
        
        /// <summary>
        /// Average of member directions, stored alongside AveragePositions.
        /// </summary>
        public float3 AverageDirection;
    }
    
    /// <summary>
    /// Members of a flock, held as entity references, so a destroyed member can leave a stale
    /// entry.
    /// </summary>
    public struct FlockEntity : IBufferElementData
    {
        public Entity Value;
    }
    
    /// <summary>
    /// Callback run for each entity found by a spatial query. Implemented by structs so queries can
    /// be specialised per callback.
    /// </summary>
    public interface ISpatialQueryEntity
    {
        /// <summary>
        /// Receives copies of the agent's body, shape and transform. Changes made to these
        /// parameters are not written back to the entity.
        /// </summary>
        void Execute(Entity entity, AgentBody body, AgentShape shape, Unity.Transforms.LocalTransform transform);
    }
    
    /// <summary>
    /// How an agent crosses a NavMesh link.
    /// </summary>
    public enum NavMeshLinkTraversalMode
    {
        /// <summary>
        /// Link is not being crossed.
        /// </summary>
        None,
        /// <summary>
        /// Agent moves between the link's start and end portals as in LinkTraversalSeek.
        /// </summary>
        Seeking,
        /// <summary>
        /// Crossing is driven by custom code instead of seeking.
        /// </summary>
        Custom
    }
}
