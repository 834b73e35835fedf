// Stand-in for UnityEngine.Cursor: the mouse cursor's visibility and lock, plain state.
namespace UnityEngine
{
    public class Cursor
    {
        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;
    }
}
