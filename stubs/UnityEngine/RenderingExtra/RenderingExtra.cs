// Stand-in for Unity rendering pieces beyond the base renderers: Light, Mesh, MeshRenderer,
// SkinnedMeshRenderer, MaterialPropertyBlock, material properties, sprite mask interaction,
// forceRenderingOff, camera matrices and Gizmos. Values are held as data; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Light : Behaviour { }

    public sealed partial class Mesh : Object { }

    public partial class MeshRenderer : Renderer { }

    public partial class SkinnedMeshRenderer : Renderer { }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public partial class SpriteRenderer
    {
        public SpriteMaskInteraction maskInteraction { get; set; }
    }

    public partial class Renderer
    {
        public bool forceRenderingOff { get; set; }
    }

    public sealed partial class MaterialPropertyBlock { }

    public partial class Material
    {
        [System.NonSerialized] Dictionary<string, object> properties;

        Dictionary<string, object> Properties => properties ??= new Dictionary<string, object>();

        /// <summary>True for a property that was set on this material (the stand-in has no shader to declare them).</summary>
        public bool HasProperty(string name) => Properties.ContainsKey(name);
        public void SetFloat(string name, float value) => Properties[name] = value;
        public Color GetColor(string name) => Properties.TryGetValue(name, out var v) && v is Color c ? c : default;
    }

    public partial class Camera
    {
        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix;
        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;

        /// <summary>An orthographic projection from orthographicSize and aspect, or a perspective one from fieldOfView.</summary>
        public Matrix4x4 projectionMatrix
        {
            get
            {
                float n = nearClipPlane, f = farClipPlane, m = 1f / (f - n);
                var p = Matrix4x4.zero;
                if (orthographic)
                {
                    p.m00 = 1f / (orthographicSize * aspect);
                    p.m11 = 1f / orthographicSize;
                    p.m22 = -2f * m;
                    p.m23 = -(f + n) * m;
                    p.m33 = 1f;
                }
                else
                {
                    float t = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
                    p.m00 = t / aspect;
                    p.m11 = t;
                    p.m22 = -(f + n) * m;
                    p.m23 = -2f * f * n * m;
                    p.m32 = -1f;
                }
                return p;
            }
        }
    }

    public static partial class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
