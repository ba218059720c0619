// Stand-in for Unity's 2D physics: colliders (box, circle, polygon), contact filters and raycast
// hits as data, and Physics2D queries answered by simple shape tests over the enabled colliders in
// the loaded scenes. Nothing is simulated: no bodies, no contacts, no trigger callbacks.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal Vector2 WorldCenter => (Vector2)transform.position + Vector2.Scale(offset, (Vector2)transform.lossyScale);

        /// <summary>World-space axis-aligned bounds of the shape.</summary>
        public virtual Bounds bounds => new Bounds(WorldCenter, Vector3.zero);

        /// <summary>Distance from a point to the shape (0 inside).</summary>
        internal virtual float Distance(Vector2 point)
        {
            var b = bounds;
            var dx = Mathf.Max(b.min.x - point.x, 0f, point.x - b.max.x);
            var dy = Mathf.Max(b.min.y - point.y, 0f, point.y - b.max.y);
            return Mathf.Sqrt(dx * dx + dy * dy);
        }
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                // Rotation is ignored: a rotated box is tested as its unrotated axis-aligned
                // extent, while Unity's BoxCollider2D turns with its transform.
                return new Bounds(WorldCenter, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }
    }

    public partial class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal float WorldRadius => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));

        public override Bounds bounds => new Bounds(WorldCenter, new Vector3(WorldRadius * 2f, WorldRadius * 2f, 0f));

        internal override float Distance(Vector2 point) => Mathf.Max(0f, Vector2.Distance(point, WorldCenter) - WorldRadius);
    }

    public partial class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];

        /// <summary>
        /// Point and distance queries go through the base Distance, so a polygon is tested as its
        /// axis-aligned bounds rather than its outline as in Unity.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                if (points == null || points.Length == 0) return new Bounds(WorldCenter, Vector3.zero);
                var b = new Bounds(transform.TransformPoint(points[0] + offset), Vector3.zero);
                foreach (var p in points) b.Encapsulate(transform.TransformPoint(p + offset));
                return b;
            }
        }
    }

    public partial struct ContactFilter2D
    {
        public bool useLayerMask;
        public LayerMask layerMask;
        public bool useTriggers;

        public void SetLayerMask(LayerMask mask)
        {
            layerMask = mask;
            useLayerMask = true;
        }
    }

    public partial struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static partial class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        static IEnumerable<Collider2D> Candidates(int layerMask) =>
            ObjectRegistry.FindAll(typeof(Collider2D), false).Cast<Collider2D>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0);

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Candidates(layerMask).Where(c => c.Distance(point) <= 0f).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Candidates(layerMask).Where(c => c.Distance(point) <= radius).ToArray();

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers) =>
            Fill(OverlapCircleAll(point, radius, layerMask), results);

        /// <summary>
        /// Only the filter's layer mask is applied and useTriggers is ignored, whereas Unity leaves
        /// trigger colliders out when useTriggers is false.
        /// </summary>
        public static int OverlapCircle(Vector2 point, float radius, ContactFilter2D contactFilter, Collider2D[] results) =>
            Fill(OverlapCircleAll(point, radius, contactFilter.useLayerMask ? (int)contactFilter.layerMask : AllLayers), results);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            CircleCastAll(origin, 0f, direction, distance, layerMask).FirstOrDefault();

        /// <summary>Hits of a circle swept along the ray, nearest first; shapes are tested through their
        /// bounds (circles through their radius).</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Candidates(layerMask))
            {
                // Shapes other than circles are swept as their bounds grown by the cast radius on
                // each side, a square-cornered box, where Unity sweeps the circle against the
                // exact shape.
                float? t = c is CircleCollider2D circle
                    ? RayCircle(origin, dir, circle.WorldCenter, circle.WorldRadius + radius)
                    : RayBox(origin, dir, c.bounds, radius);
                if (t == null || t.Value > distance) continue;
                var point = t.Value > 0f ? origin + dir * t.Value : ClosestPoint(c, origin);
                hits.Add(new RaycastHit2D { collider = c, point = point, distance = t.Value });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static int Fill(Collider2D[] found, Collider2D[] results)
        {
            int n = Mathf.Min(found.Length, results.Length);
            for (int i = 0; i < n; i++) results[i] = found[i];
            return n;
        }

        static float? RayCircle(Vector2 o, Vector2 d, Vector2 center, float r)
        {
            var m = o - center;
            if (m.sqrMagnitude <= r * r) return 0f;
            if (d == Vector2.zero) return null;
            float b = Vector2.Dot(m, d), c = m.sqrMagnitude - r * r;
            float disc = b * b - c;
            if (disc < 0f) return null;
            float t = -b - Mathf.Sqrt(disc);
            return t >= 0f ? t : (float?)null;
        }

        static float? RayBox(Vector2 o, Vector2 d, Bounds b, float grow)
        {
            Vector2 min = (Vector2)b.min - new Vector2(grow, grow), max = (Vector2)b.max + new Vector2(grow, grow);
            float tmin = 0f, tmax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = o[i], di = d[i];
                if (Mathf.Abs(di) < 1e-8f)
                {
                    if (oi < min[i] || oi > max[i]) return null;
                    continue;
                }
                float t1 = (min[i] - oi) / di, t2 = (max[i] - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Mathf.Max(tmin, t1);
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return null;
            }
            return tmin;
        }
    }
}
