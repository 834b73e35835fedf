// Stand-in for UnityEngine.GUILayout: the auto-laid-out immediate-mode GUI controls (see GUI: recorded, not drawn).
namespace UnityEngine
{
    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) => GUI.drawn.Add(text);

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.drawn.Add(text);

        public static void Box(string text, params GUILayoutOption[] options) => GUI.drawn.Add(text);

        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Clicked(text);

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Clicked(text);

        public static string TextField(string text, params GUILayoutOption[] options) => GUI.TextField(default, text);

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GUI.Clicked(text) ? !value : value;

        public static void Space(float pixels) { }

        /// <summary>
        /// Layout groups do nothing here, so unpaired Begin and End calls pass silently, unlike
        /// Unity, which reports a layout error for them.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options) { }

        public static void EndHorizontal() { }

        public static void BeginVertical(params GUILayoutOption[] options) { }

        public static void EndVertical() { }

        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);

        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);

        public static GUILayoutOption MinWidth(float minWidth) => new GUILayoutOption("MinWidth", minWidth);

        public static GUILayoutOption MinHeight(float minHeight) => new GUILayoutOption("MinHeight", minHeight);

        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption("ExpandWidth", expand);

        public static GUILayoutOption ExpandHeight(bool expand) => new GUILayoutOption("ExpandHeight", expand);
    }
}
