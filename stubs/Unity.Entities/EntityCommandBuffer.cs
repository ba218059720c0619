// Stand-in for Unity.Entities.EntityCommandBuffer: records structural changes and applies them at
// Playback (copies share the recording); the parallel writer records into the same buffer.
using System;
using System.Collections.Generic;
using Unity.Collections;

namespace Unity.Entities
{
    public partial struct EntityCommandBuffer
    {
        List<Action<EntityManager>> commands;

        public EntityCommandBuffer(Allocator allocator)
        {
            commands = new List<Action<EntityManager>>();
        }

        public void AddComponent<T>(Entity entity, T component) where T : IComponentData =>
            commands.Add(m => m.AddComponentData(entity, component));

        public void AddComponent<T>(Entity entity) => commands.Add(m => m.AddComponent<T>(entity));

        public void RemoveComponent<T>(Entity entity) => commands.Add(m => m.RemoveComponent<T>(entity));

        /// <summary>Removes T from the entities that match the query when the buffer plays back.</summary>
        public void RemoveComponent<T>(EntityQuery query) => commands.Add(m =>
        {
            foreach (var i in query.Indices()) m.RemoveComponent<T>(m.EntityAt(i));
        });

        public void Playback(EntityManager manager)
        {
            var recorded = commands.ToArray();
            commands.Clear();
            foreach (var command in recorded) command(manager);
        }

        public ParallelWriter AsParallelWriter() => new ParallelWriter { buffer = this };

        public partial struct ParallelWriter
        {
            internal EntityCommandBuffer buffer;

            public void AddComponent<T>(int sortKey, Entity entity) => buffer.AddComponent<T>(entity);

            public void RemoveComponent<T>(int sortKey, Entity entity) => buffer.RemoveComponent<T>(entity);
        }
    }
}
