// Stand-in for the 3D colliders that the project reads (Collider, BoxCollider, CharacterController):
// enabled state and world bounds from the transform, held as data; nothing collides.
namespace UnityEngine
{
    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    public partial class CharacterController : Collider { }
}
