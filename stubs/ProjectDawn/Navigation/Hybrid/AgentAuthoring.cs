// Stand-in for the Agents Navigation package's hybrid AgentAuthoring (ProjectDawn.Navigation.Hybrid):
// gives a GameObject an agent entity in the default world (Agent, AgentBody, AgentShape,
// AgentLocomotion, LocalTransform and, if set, AgentSeparation), lets scripts read and write its body,
// and while enabled keeps the GameObject's transform on the entity's LocalTransform.
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

namespace ProjectDawn.Navigation.Hybrid
{
    [DisallowMultipleComponent]
    public partial class AgentAuthoring : MonoBehaviour
    {
        [SerializeField] AgentShape m_Shape = new AgentShape { Radius = 0.5f, Height = 2f, Type = ShapeType.Circle };
        [SerializeField] AgentLocomotion m_Locomotion = new AgentLocomotion { Speed = 3.5f, Acceleration = 8f, AngularSpeed = 2f, StoppingDistance = 0.1f, AutoBreaking = true };
        [SerializeField] NavigationLayers m_Layers = NavigationLayers.Default;
        [SerializeField] bool m_Separation;
        [SerializeField] AgentSeparation m_SeparationSettings = new AgentSeparation { Radius = 1f, Weight = 1f, Layers = NavigationLayers.Everything };

        Entity m_Entity;

        static EntityManager Manager => World.DefaultGameObjectInjectionWorld?.EntityManager;

        /// <summary>The agent's entity, made in the default world on first use.</summary>
        public Entity GetOrCreateEntity()
        {
            var manager = Manager;
            if (manager == null || manager.Exists(m_Entity)) return m_Entity;
            m_Entity = manager.CreateEntity();
            manager.AddComponentData(m_Entity, new Agent { Layers = m_Layers });
            manager.AddComponentData(m_Entity, new AgentBody { Destination = transform.position, IsStopped = true });
            manager.AddComponentData(m_Entity, m_Shape);
            manager.AddComponentData(m_Entity, m_Locomotion);
            manager.AddComponentData(m_Entity, new LocalTransform { Position = transform.position, Rotation = transform.rotation, Scale = 1f });
            if (m_Separation) manager.AddComponentData(m_Entity, m_SeparationSettings);
            return m_Entity;
        }

        public bool HasEntityBody => Manager != null && Manager.HasComponent<AgentBody>(m_Entity);

        /// <summary>A copy of the entity's body; assign it back to change it.</summary>
        public AgentBody EntityBody
        {
            get => Manager.GetComponentData<AgentBody>(m_Entity);
            set => Manager.SetComponentData(m_Entity, value);
        }

        public void SetDestination(float3 destination)
        {
            var body = EntityBody;
            body.Destination = destination;
            body.IsStopped = false;
            EntityBody = body;
        }

        public void Stop()
        {
            var body = EntityBody;
            body.IsStopped = true;
            body.Velocity = float3.zero;
            EntityBody = body;
        }

        void Awake() => GetOrCreateEntity();

        /// <summary>Moved while off (or placed before enabling): the entity starts from where the GameObject is.</summary>
        void OnEnable()
        {
            if (Manager == null || !Manager.Exists(m_Entity)) return;
            var local = Manager.GetComponentData<LocalTransform>(m_Entity);
            local.Position = transform.position;
            Manager.SetComponentData(m_Entity, local);
        }

        void LateUpdate()
        {
            if (Manager == null || !Manager.HasComponent<LocalTransform>(m_Entity)) return;
            var local = Manager.GetComponentData<LocalTransform>(m_Entity);
            transform.SetPositionAndRotation(local.Position, local.Rotation);
        }

        void OnDestroy()
        {
            if (Manager != null && Manager.Exists(m_Entity)) Manager.DestroyEntity(m_Entity);
        }
    }
}
