// Stand-in for UnityEngine.Renderer and SpriteRenderer: drawing state held as data (sprite, colour,
// flips, sorting); nothing is drawn.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public Material material { get; set; }
        public Material sharedMaterial { get; set; }
        /// <summary>
        /// Unity means seen by a camera; here it is only enabled and active in hierarchy.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }
}
