// Stand-in for UnityEngine.RenderSettings: the scene's fog and ambient settings, plain state.
namespace UnityEngine
{
    public sealed class RenderSettings : Object
    {
        public static bool fog { get; set; }

        public static Color fogColor { get; set; } = Color.gray;

        public static float fogDensity { get; set; } = 0.01f;

        public static float fogStartDistance { get; set; }

        public static float fogEndDistance { get; set; } = 300f;

        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;

        public static Color ambientLight { get; set; } = Color.gray;

        public static Color ambientSkyColor { get; set; } = Color.gray;

        public static float ambientIntensity { get; set; } = 1f;

        public static Material skybox { get; set; }
    }
}
