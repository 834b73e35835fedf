// Stand-in for UnityEngine.Input: keyboard, mouse and touch state that the player program feeds each frame
// (SetKey/SetMouseButton/MoveMouse/SetTouches); a key or button is "down" or "up" in the frame its state changed. The axes
// are those of Unity's default input settings, unsmoothed: Horizontal and Vertical from the held arrow or WASD keys (-1,
// 0 or 1), Mouse X and Mouse Y the mouse's movement in the frame times 0.1.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> s_DownFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> s_UpFrame = new Dictionary<KeyCode, int>();
        private const float MouseSensitivity = 0.1f;
        private static Vector2 s_MouseDelta;
        private static int s_MouseDeltaFrame = -1;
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

        public static float GetAxis(string axisName)
        {
            var mouseDelta = s_MouseDeltaFrame == Time.frameCount ? s_MouseDelta : Vector2.zero;
            switch (axisName)
            {
                case "Horizontal": return KeyAxis(KeyCode.D, KeyCode.RightArrow) - KeyAxis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return KeyAxis(KeyCode.W, KeyCode.UpArrow) - KeyAxis(KeyCode.S, KeyCode.DownArrow);
                case "Mouse X": return mouseDelta.x * MouseSensitivity;
                case "Mouse Y": return mouseDelta.y * MouseSensitivity;
                default: return 0f;
            }
        }

        private static float KeyAxis(KeyCode key, KeyCode alternative) => GetKey(key) || GetKey(alternative) ? 1f : 0f;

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

        /// <summary>The player program moves the mouse by delta pixels in the coming frame (moves there add up).</summary>
        public static void MoveMouse(Vector2 delta)
        {
            if (s_MouseDeltaFrame != Time.frameCount + 1) s_MouseDelta = Vector2.zero;
            s_MouseDelta += delta;
            s_MouseDeltaFrame = Time.frameCount + 1;
            mousePosition += (Vector3)delta;
        }

        public static void SetTouches(params Touch[] touches) => s_Touches = touches ?? new Touch[0];
    }
}
