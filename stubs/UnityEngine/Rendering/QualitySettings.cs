// Stand-in for UnityEngine.QualitySettings: the quality level and its settings, plain state.
namespace UnityEngine
{
    public sealed class QualitySettings : Object
    {
        public static string[] names { get; set; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        private static int s_Level = 3;

        public static int GetQualityLevel() => s_Level;

        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = Mathf.Clamp(index, 0, names.Length - 1);

        public static int vSyncCount { get; set; } = 1;

        public static int antiAliasing { get; set; }

        public static float lodBias { get; set; } = 1f;

        public static int maximumLODLevel { get; set; }

        public static float shadowDistance { get; set; } = 40f;

        public static int pixelLightCount { get; set; } = 1;

        public static int masterTextureLimit { get; set; }

        public static int globalTextureMipmapLimit { get; set; }

        public static float resolutionScalingFixedDPIFactor { get; set; } = 1f;

        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;

        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;

        public static bool softParticles { get; set; }
    }
}
