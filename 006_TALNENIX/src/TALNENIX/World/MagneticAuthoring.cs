/*
 * Mirrors this GameObject as an ECS entity in the default world so that magnetic item systems can
 * work on it. Enabling only sets a flag, and the next Update creates the entity with its magnetic
 * components, type id and starting position. Each later Update copies the transform position to
 * the entity when it has changed. Disabling destroys the entity.
 */
using TALNENIX.World;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
namespace TALNENIX.World
{[RequireComponent(typeof(Magnetic))]
[RequireComponent(typeof(PickableDrop))]
public class MagneticAuthoring : MonoBehaviour
{
    private Entity entity;
    private EntityManager entityManager;
    private float3 lastPosition;
    private bool needsInitialization = false;
    private void OnEnable()
    {
        needsInitialization = true;
    }
    private void Update()
    {
        if (needsInitialization)
        {
            InitializeEntity();
            // This is cleared even when InitializeEntity returned early, so a missing component or
            // world is not retried until the next OnEnable.
            needsInitialization = false;
        }

        if (!IsEntityValid())
            return;

        var currentPos = (float3)transform.position;
        // The test is true if any axis differs, e.g. (1,2,3) against (1,2,4).
        if (math.any(lastPosition != currentPos))
        {
            // FromPosition also resets rotation to identity and scale to 1.
            entityManager.SetComponentData(entity, LocalTransform.FromPosition(currentPos));
            lastPosition = currentPos;
        }
    }
    private void InitializeEntity()
    {
        var magnetic = GetComponent<Magnetic>();
        var pickableDrop = GetComponent<PickableDrop>();
        if (magnetic == null || pickableDrop == null)
            return;

        var world = Unity.Entities.World.DefaultGameObjectInjectionWorld;
        if (world == null)
            return;

        entityManager = world.EntityManager;
        entity = entityManager.CreateEntity();

        entityManager.AddComponentData(entity, new MagneticItem { IsActive = true });
        // This starts at float.MaxValue until a real distance is written.
        entityManager.AddComponentData(entity, new MagneticDistance { SqrDistanceToHero = float.MaxValue });
        entityManager.AddComponentData(entity, new MagneticVisible());
        entityManager.AddComponentData(entity, new MagneticTypeData { TypeID = magnetic.magneticTypeID });
        entityManager.AddComponentData(entity, new MagneticState { IsFollowing = false, IsPicked = false });
        entityManager.AddComponentData(entity, new MagneticCommand { Command = MagneticCommand.CommandType.None });
        entityManager.AddComponentData(entity, new MagneticVisual 
        { 
            Pickable = pickableDrop,
            MagneticScript = magnetic,
            LastVisibleState = true
        });

        // Seeding lastPosition stops the first Update from writing the same position again.
        lastPosition = (float3)transform.position;
        entityManager.AddComponentData(entity, LocalTransform.FromPosition(lastPosition));
    }
    private void OnDisable()
    {
        if (!IsEntityValid())
            return;

        entityManager.DestroyEntity(entity);
        // Resetting to Null makes IsEntityValid fail, so a second OnDisable destroys nothing.
        entity = Entity.Null;
    }
    private bool IsEntityValid()
    {
        if (entity == Entity.Null) return false;
        if (Unity.Entities.World.DefaultGameObjectInjectionWorld == null) return false;
        // This is checked before Exists because the stored EntityManager may belong to a world
        // that has been disposed.
        if (!entityManager.World.IsCreated) return false;

        return entityManager.Exists(entity);
    }
}
}
