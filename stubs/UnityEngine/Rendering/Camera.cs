// Stand-in for UnityEngine.Camera and Screen: nothing renders. A camera keeps its projection values
// and converts between world, viewport and screen points (orthographic as a 2D game uses it, or a
// simple perspective), over a screen of Screen.width x Screen.height pixels.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Screen
    {
        /// <summary>
        /// Settable in this stub, while Unity's Screen.width and height are read-only and follow
        /// the actual window.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi => 96f;
        public static bool fullScreen { get; set; } = true;
        public static Rect safeArea => new Rect(0f, 0f, width, height);
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public partial class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();

        public Camera()
        {
            cameras.Add(this);
        }

        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c == null);
                foreach (var c in cameras)
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// Always the main camera here, while Unity's Camera.current is the camera being rendered
        /// and is null outside rendering.
        /// </summary>
        public static Camera current => main;

        public static Camera[] allCameras => cameras.FindAll(c => c != null && c.isActiveAndEnabled).ToArray();

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public int pixelWidth => (int)(Screen.width * rect.width);
        public int pixelHeight => (int)(Screen.height * rect.height);
        public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

        float HalfHeightAt(float distance) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            float distance = local.z;
            float halfH = HalfHeightAt(orthographic ? 1f : Mathf.Max(distance, 1e-5f));
            float halfW = halfH * aspect;
            return new Vector3(local.x / (2f * halfW) + 0.5f, local.y / (2f * halfH) + 0.5f, distance);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = HalfHeightAt(orthographic ? 1f : position.z);
            float halfW = halfH * aspect;
            var local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
            return transform.TransformPoint(local);
        }

        /// <summary>
        /// Screen conversions here ignore rect.x and rect.y, so an offset viewport maps as if it
        /// began at the screen's corner, while Unity adds that offset.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var near = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            var far = ScreenToWorldPoint(new Vector3(pos.x, pos.y, farClipPlane));
            return new Ray(near, far - near);
        }

        public Ray ViewportPointToRay(Vector3 pos) => ScreenPointToRay(ViewportToScreenPoint(pos));
    }
}
