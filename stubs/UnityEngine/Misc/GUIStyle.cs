// Stand-in for UnityEngine.GUIStyle: how an immediate-mode GUI control looks, plain state.
namespace UnityEngine
{
    public sealed class GUIStyle
    {
        public GUIStyle() { }

        /// <summary>
        /// Copies only these four properties; Unity's copy constructor copies the whole style.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
            fontSize = other.fontSize;
            wordWrap = other.wordWrap;
            richText = other.richText;
        }

        public TextAnchor alignment { get; set; }

        public int fontSize { get; set; }

        public bool wordWrap { get; set; }

        public bool richText { get; set; } = true;

        public static GUIStyle none => new GUIStyle();
    }
}
