// Stand-in for UnityEngine.CursorLockMode: how the cursor is held.
namespace UnityEngine
{
    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
    }
}
