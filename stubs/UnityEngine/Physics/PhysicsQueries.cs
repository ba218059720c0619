// Stand-in for UnityEngine physics queries (Physics.gravity, RaycastHit, RaycastCommand,
// QueryParameters): plain, as physics is the engine's. A ray hits nothing unless a test sets
// Physics.StandInRaycast to give it something to hit.
using System;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { Ignore = 1 }

    public static partial class Physics
    {
        static Physics()
        {
            Engine.OnReset += () => { gravity = new Vector3(0f, -9.81f, 0f); StandInRaycast = null; };
        }

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>Stand-in only: answers a raycast command (null: nothing is hit).</summary>
        public static Func<RaycastCommand, RaycastHit?> StandInRaycast { get; set; }
    }

    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }

        /// <summary>0 when the ray hit nothing.</summary>
        public int colliderInstanceID { get; set; }
    }

    public partial struct QueryParameters
    {
        public int layerMask;
        public bool hitMultipleFaces;
        public QueryTriggerInteraction hitTriggers;
        public bool hitBackfaces;

        public QueryParameters(int layerMask, bool hitMultipleFaces, QueryTriggerInteraction hitTriggers, bool hitBackfaces)
        {
            this.layerMask = layerMask;
            this.hitMultipleFaces = hitMultipleFaces;
            this.hitTriggers = hitTriggers;
            this.hitBackfaces = hitBackfaces;
        }
    }

    public partial struct RaycastCommand
    {
        public Vector3 from;
        public Vector3 direction;
        public float distance;
        public QueryParameters queryParameters;

        public RaycastCommand(Vector3 from, Vector3 direction, QueryParameters queryParameters, float distance)
        {
            this.from = from;
            this.direction = direction;
            this.queryParameters = queryParameters;
            this.distance = distance;
        }

        /// <summary>Casts every command at once; results hold one hit per command (default: no hit).</summary>
        public static JobHandle ScheduleBatch(NativeArray<RaycastCommand> commands, NativeArray<RaycastHit> results, int minCommandsPerJob, int maxHits, JobHandle dependsOn)
        {
            for (int i = 0; i < commands.Length; i++)
            {
                var c = commands[i];
                results[i] = c.direction != Vector3.zero && Physics.StandInRaycast?.Invoke(c) is RaycastHit hit ? hit : default;
            }
            return default;
        }
    }
}
