/*
 * Mirrors a hero GameObject into the default ECS world: Awake creates an entity tagged with
 * HeroTag that holds a reference to this GameObject's Transform, and OnDestroy removes that entity
 * again. The entity handle is kept in a field so OnDestroy can find it.
 */
using Dradaria;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;

namespace TALNENIX.World
{
    [DisallowMultipleComponent]
    public class HeroAuthoring : MonoBehaviour
    {
        private Entity heroEntity;

        private void Awake()
        {
            Unity.Entities.World world = Unity.Entities.World.DefaultGameObjectInjectionWorld;
            // Without a default world no entity is made, and heroEntity keeps its default value.
            if (world == null)
            {
                Debug.LogWarning("HeroAuthoring: DefaultGameObjectInjectionWorld is null");
                return;
            }

            EntityManager em = world.EntityManager;

            heroEntity = em.CreateEntity();
            em.SetName(heroEntity, new FixedString64Bytes("Hero_" + gameObject.name));
            em.AddComponentData(heroEntity, new HeroTag());
            em.AddComponentData(heroEntity, new HeroGameObjectReference
            {
                Transform = new UnityObjectRef<Transform>
                {
                    Value = transform
                }
            });
        }

        private void OnDestroy()
        {
            Unity.Entities.World world = Unity.Entities.World.DefaultGameObjectInjectionWorld;
            // The IsCreated check skips cleanup once the world itself has been disposed.
            if (world == null || !world.IsCreated) return;

            EntityManager em = world.EntityManager;
            // Exists covers an entity that was already destroyed elsewhere or never created
            // because Awake returned early.
            if (em.Exists(heroEntity))
            {
                em.DestroyEntity(heroEntity);
            }
        }
    }
}
