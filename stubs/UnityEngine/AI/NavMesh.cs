// Stand-in for UnityEngine.AI (NavMesh, NavMeshData, NavMeshDataInstance) and
// UnityEngine.Experimental.AI (NavMeshLocation, PolygonId, NavMeshWorld): plain, as the NavMesh is the
// engine's. Added data is only remembered (an instance is valid until removed); a location is where it
// was asked to be.
using System.Collections.Generic;
using Unity.Jobs;
using UnityEngine.StandIn;

namespace UnityEngine.AI
{
    public partial class NavMeshData : Object
    {
    }

    public partial struct NavMeshDataInstance : System.IEquatable<NavMeshDataInstance>
    {
        internal int id;

        public bool valid => id != 0 && NavMesh.added.ContainsKey(id);

        public void Remove() => NavMesh.added.Remove(id);

        public bool Equals(NavMeshDataInstance other) => id == other.id;
        public override bool Equals(object obj) => obj is NavMeshDataInstance o && Equals(o);
        public override int GetHashCode() => id;
    }

    public static partial class NavMesh
    {
        internal static readonly Dictionary<int, NavMeshData> added = new Dictionary<int, NavMeshData>();
        static int nextId;

        static NavMesh()
        {
            Engine.OnReset += added.Clear;
        }

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData, Vector3 position, Quaternion rotation)
        {
            var instance = new NavMeshDataInstance { id = ++nextId };
            added[instance.id] = navMeshData;
            return instance;
        }
    }
}

namespace UnityEngine.Experimental.AI
{
    public partial struct PolygonId : System.IEquatable<PolygonId>
    {
        readonly ulong id;

        /// <summary>Stand-in only: a polygon with the given id (0 is no polygon).</summary>
        public PolygonId(ulong id) { this.id = id; }

        public bool IsNull() => id == 0;

        public static bool operator ==(PolygonId a, PolygonId b) => a.id == b.id;
        public static bool operator !=(PolygonId a, PolygonId b) => a.id != b.id;
        public bool Equals(PolygonId other) => id == other.id;
        public override bool Equals(object obj) => obj is PolygonId o && Equals(o);
        public override int GetHashCode() => id.GetHashCode();
    }

    public partial struct NavMeshLocation
    {
        /// <summary>Stand-in only: Unity makes locations by mapping a point onto the NavMesh.</summary>
        public NavMeshLocation(Vector3 position, PolygonId polygon)
        {
            this.position = position;
            this.polygon = polygon;
        }

        public Vector3 position { get; }
        public PolygonId polygon { get; }
    }

    /// <summary>The NavMesh as jobs see it; jobs finish at once, so there is nothing to wait for.</summary>
    public partial struct NavMeshWorld
    {
        public void AddDependency(JobHandle job)
        {
        }
    }
}
