// Stand-in for Unity's asset types (Sprite, textures, materials, shaders, fonts, audio clips, meshes):
// named objects that hold what they are given; nothing is loaded, drawn or played.
using System;

namespace UnityEngine
{
    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed partial class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Vector2 pivot { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100f;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
    }

    public partial class Shader : Object
    {
        /// <summary>
        /// This always returns a new shader, where Unity returns null for a name it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public partial class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Only shader and color are copied, unlike Unity, which copies every property.
        /// </summary>
        public Material(Material source) { shader = source.shader; color = source.color; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed partial class Font : Object { }

    public sealed partial class AudioClip : Object
    {
        public float length { get; set; }
    }
}
