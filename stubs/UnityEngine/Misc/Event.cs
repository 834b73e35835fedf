// Stand-in for UnityEngine.Event: the immediate-mode GUI event being handled (key and mouse).
namespace UnityEngine
{
    public sealed class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; }

        public KeyCode keyCode { get; set; }

        public char character { get; set; }

        public Vector2 mousePosition { get; set; }

        public int button { get; set; }

        public bool shift { get; set; }

        public bool control { get; set; }

        public void Use() => type = EventType.Used;
    }
}
