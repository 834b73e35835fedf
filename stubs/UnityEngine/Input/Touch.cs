// Stand-in for UnityEngine.Touch: one finger's state on the screen.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public float deltaTime { get; set; }

        public TouchPhase phase { get; set; }

        public TouchType type { get; set; }
    }
}
