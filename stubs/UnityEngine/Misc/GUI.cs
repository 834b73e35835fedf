// Stand-in for UnityEngine.GUI: the immediate-mode GUI, drawn from OnGUI. Nothing is drawn: the controls drawn in the
// current pass are recorded as text lines (GUI.drawn) for the player program to print, and a button reports a click
// once the player program has pressed it by its text (GUI.Press).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        private static readonly HashSet<string> s_Pressed = new HashSet<string>();
        private static GUISkin s_Skin;

        public delegate void WindowFunction(int id);

        /// <summary>The controls drawn since the last BeginPass, as text lines.</summary>
        public static List<string> drawn { get; } = new List<string>();

        public static GUISkin skin
        {
            get => s_Skin ??= ScriptableObject.CreateInstance<GUISkin>();
            set => s_Skin = value;
        }

        public static Color color { get; set; } = Color.white;

        public static Color backgroundColor { get; set; } = Color.white;

        public static bool enabled { get; set; } = true;

        public static int depth { get; set; }

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        internal static string focusedControl { get; private set; }

        private static string s_NextControlName;

        /// <summary>The player program starts a GUI pass (before sending OnGUI).</summary>
        public static void BeginPass() => drawn.Clear();

        /// <summary>The player program presses the button with this text; the next Button drawn with it returns true.</summary>
        public static void Press(string text) => s_Pressed.Add(text);

        internal static bool Clicked(string text)
        {
            drawn.Add("[" + text + "]");
            return enabled && s_Pressed.Remove(text);
        }

        public static void Label(Rect position, string text) => drawn.Add(text);

        public static void Box(Rect position, string text) => drawn.Add(text);

        public static bool Button(Rect position, string text) => Clicked(text);

        public static string TextField(Rect position, string text)
        {
            drawn.Add((s_NextControlName ?? string.Empty) + ": " + text);
            s_NextControlName = null;
            return text;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            drawn.Add("== " + text + " ==");
            func(id);
            return clientRect;
        }

        public static void DragWindow(Rect position) { }

        public static void DragWindow() { }

        public static void SetNextControlName(string name) => s_NextControlName = name;

        public static void FocusControl(string name) => focusedControl = name;

        public static void UnfocusWindow() => focusedControl = null;
    }
}
