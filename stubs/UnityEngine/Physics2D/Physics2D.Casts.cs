// Stand-in for Unity's 2D physics, continued: a cast that starts overlapping a shape reports as its
// hit point the point of that shape nearest to the cast's origin.
namespace UnityEngine
{
    public static partial class Physics2D
    {
        static Vector2 ClosestPoint(Collider2D c, Vector2 p)
        {
            if (c is CircleCollider2D circle)
            {
                var d = p - circle.WorldCenter;
                return d.magnitude <= circle.WorldRadius ? p : circle.WorldCenter + d.normalized * circle.WorldRadius;
            }
            var b = c.bounds;
            return new Vector2(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y));
        }
    }
}
