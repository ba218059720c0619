// Stand-in for UnityEngine.Input (the old input manager): no device is read; the values are what a
// test or the host sets through the stand-in setters (SetKey, mousePosition).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> upFrame = new Dictionary<KeyCode, int>();
        static readonly List<Touch> touchList = new List<Touch>();

        /// <summary>
        /// Settable in this stub, unlike Unity's Input.mousePosition, which is read-only and
        /// follows the mouse.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static int touchCount => touchList.Count;

        public static Touch GetTouch(int index) => touchList[index];

        /// <summary>Stand-in only: presses or releases a key from this frame on.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key)) downFrame[key] = Time.frameCount + 1;
            if (!down && held.Remove(key)) upFrame[key] = Time.frameCount + 1;
        }

        internal static void ResetState()
        {
            held.Clear();
            downFrame.Clear();
            upFrame.Clear();
            touchList.Clear();
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out var f) && f == Time.frameCount;

        public static bool GetKeyUp(KeyCode key) => upFrame.TryGetValue(key, out var f) && f == Time.frameCount;

    }

    /// <summary>
    /// Only some of Unity's KeyCode members are declared, so code that names any other key code
    /// will not compile against this stub.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }
}
