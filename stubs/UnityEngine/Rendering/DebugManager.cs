// Stand-in for UnityEngine.Rendering.DebugManager: the render pipeline's runtime debug UI switch, plain state.
namespace UnityEngine.Rendering
{
    public sealed class DebugManager
    {
        public static DebugManager instance { get; } = new DebugManager();

        public bool enableRuntimeUI { get; set; } = true;
    }
}
