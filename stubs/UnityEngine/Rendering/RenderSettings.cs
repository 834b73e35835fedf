// Stand-in for UnityEngine.RenderSettings: the scene's fog and ambient settings, plain state.
namespace UnityEngine
{
    public sealed class RenderSettings : Object
    {
        public static bool fog { get; set; }

        public static Color fogColor { get; set; } = Color.gray;

        public static float fogDensity { get; set; } = 0.01f;
    }
}
