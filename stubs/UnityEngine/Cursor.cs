// Stand-in for UnityEngine.Cursor: the cursor's visibility and lock state, held as set (visible and
// unlocked in a fresh engine); there is no pointer to show or confine.
namespace UnityEngine
{
    public enum CursorLockMode { None, Locked, Confined }

    public static partial class Cursor
    {
        static Cursor() => StandIn.Engine.OnReset += () =>
        {
            visible = true;
            lockState = CursorLockMode.None;
        };

        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; }
    }
}
