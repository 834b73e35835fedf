// Stand-in for UnityEngine.GUISkin: the styles of the immediate-mode GUI controls.
namespace UnityEngine
{
    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle box { get; set; } = new GUIStyle();

        public GUIStyle button { get; set; } = new GUIStyle();

        public GUIStyle label { get; set; } = new GUIStyle();

        public GUIStyle window { get; set; } = new GUIStyle();
    }
}
