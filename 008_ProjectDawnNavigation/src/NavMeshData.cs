/*
 * Registers baked navigation mesh assets with Unity's NavMesh at runtime and unregisters them when
 * their entity loses the asset. Each entity with NavMeshData and LocalTransform but no
 * NavMeshDataInstance has its asset added at the entity's position and rotation. The returned
 * handle is kept both on the entity and in the list of a managed singleton. Entities holding only
 * the handle have it removed from NavMesh, from that list and from the entity.
 */
using System;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Scenes;
using Unity.Transforms;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.Scripting;
using UnityEngine.SceneManagement;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Shared component that holds baked navigation mesh data.
    /// </summary>
    [Serializable]
    public struct NavMeshData : ISharedComponentData, IEquatable<NavMeshData>
    {
        /// <summary>
        /// Navigation Mesh Data.
        /// </summary>
        public UnityEngine.AI.NavMeshData Value;

        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(NavMeshData other)
        {
            // Equality compares the referenced asset, so entities pointing at the same asset share
            // one shared-component value.
            return Value == other.Value;
        }

        /// <inheritdoc cref="object.GetHashCode"/>
        public override int GetHashCode()
        {
            // A null asset hashes to 0, which is consistent with two null values comparing equal.
            return Value == null ? 0 : Value.GetHashCode();
        }
    }

    /// <inheritdoc cref="NavMeshData"/>
    [Serializable]
    public class NavMeshDataInstances : IComponentData, IDisposable
    {
        /// <summary>
        /// Navigation Mesh Instances.
        /// </summary>
        public List<UnityEngine.AI.NavMeshDataInstance> Instances = new List<UnityEngine.AI.NavMeshDataInstance>();

        [Preserve]
        public NavMeshDataInstances()
        {
        }

        /// <summary>
        /// Removes every handle still in the list from NavMesh, then empties the list.
        /// </summary>
        public void Dispose()
        {
            foreach (var instance in Instances)
            {
                instance.Remove();
            }
            Instances.Clear();
        }
    }

    [UpdateInGroup(typeof(InitializationSystemGroup)), UpdateAfter(typeof(SceneSystemGroup))]
    public partial struct NavMeshDataSystem : ISystem
    {
        void ISystem.OnCreate(ref SystemState state)
        {
            // OnUpdate reads this singleton and does not run without it.
            state.EntityManager.CreateSingleton(new NavMeshDataInstances());
            state.RequireForUpdate<NavMeshDataInstances>();
        }

        void ISystem.OnUpdate(ref SystemState state)
        {
            var navMeshDataInstances = SystemAPI.ManagedAPI.GetSingleton<NavMeshDataInstances>();
            SystemAPI.GetSingletonRW<NavMeshQuerySystem.Singleton>();
            var ecb = new EntityCommandBuffer(Allocator.Temp);

            foreach (var (navMeshData, transform, entity) in SystemAPI.Query<NavMeshData, LocalTransform>().WithNone<NavMeshDataInstance>().WithEntityAccess())
            {
                if (navMeshData.Value == null)
                {
                    throw new Exception($"NavMeshSurface is missing bake data.");
                }

                // The handle is recorded below so that it can be removed later.
                var instance = NavMesh.AddNavMeshData(navMeshData.Value, transform.Position, transform.Rotation);

                ecb.AddComponent(entity, new NavMeshDataInstance()
                {
                    Value = instance,
                });

                navMeshDataInstances.Instances.Add(instance);
            }

            foreach (var (navMeshData, entity) in SystemAPI.Query<NavMeshDataInstance>().WithNone<NavMeshData>().WithEntityAccess())
            {
                var instance = navMeshData.Value;
                instance.Remove();
                navMeshDataInstances.Instances.Remove(navMeshData.Value);
                ecb.RemoveComponent<NavMeshDataInstance>(entity);
            }

            // Component changes are buffered because they cannot be made while the queries are
            // being iterated, and are applied here after both loops.
            ecb.Playback(state.EntityManager);
        }
    }
}
