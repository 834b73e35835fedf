// Stand-in for UnityEngine.Input: keyboard, mouse and touch state that the player program feeds each frame
// (SetKey/SetMouseButton/SetTouches); a key or button is "down" or "up" in the frame its state changed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> s_DownFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> s_UpFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }

        public static int touchCount => s_Touches.Length;

        public static Touch[] touches => (Touch[])s_Touches.Clone();

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);

        public static bool GetKey(string name) => GetKey(KeyFromName(name));

        public static bool GetKeyDown(KeyCode key) => s_DownFrame.TryGetValue(key, out var f) && f == Time.frameCount;

        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));

        public static bool GetKeyUp(KeyCode key) => s_UpFrame.TryGetValue(key, out var f) && f == Time.frameCount;

        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;

        private static KeyCode KeyFromName(string name)
        {
            foreach (KeyCode k in System.Enum.GetValues(typeof(KeyCode)))
                if (string.Equals(k.ToString(), name, System.StringComparison.OrdinalIgnoreCase)) return k;
            // A one-character name is the key that types it: Unity's key code is the character's code ("`" is BackQuote).
            var key = name.Length == 1 ? (KeyCode)char.ToLowerInvariant(name[0]) : KeyCode.None;
            return System.Enum.IsDefined(typeof(KeyCode), key) ? key : KeyCode.None;
        }

        /// <summary>The player program presses or releases a key (or mouse button) for the coming frame.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held && s_Held.Add(key)) s_DownFrame[key] = Time.frameCount + 1;
            else if (!held && s_Held.Remove(key)) s_UpFrame[key] = Time.frameCount + 1;
        }

        public static void SetMouseButton(int button, bool held) => SetKey(KeyCode.Mouse0 + button, held);

        public static void SetTouches(params Touch[] touches) => s_Touches = touches ?? new Touch[0];
    }
}
