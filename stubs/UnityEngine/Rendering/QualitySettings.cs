// Stand-in for UnityEngine.QualitySettings: the quality level and its settings, plain state.
namespace UnityEngine
{
    public sealed class QualitySettings : Object
    {
        public static string[] names { get; set; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        private static int s_Level = 3;

        public static int GetQualityLevel() => s_Level;

        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);

        /// <summary>
        /// applyExpensiveChanges is ignored and only the index changes, unlike Unity, which also
        /// applies that level's settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = Mathf.Clamp(index, 0, names.Length - 1);

        public static int vSyncCount { get; set; } = 1;

        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
    }
}
