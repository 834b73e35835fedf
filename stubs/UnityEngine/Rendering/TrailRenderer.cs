// Stand-in for UnityEngine.TrailRenderer: a trail behind a moving object, plain state (nothing is drawn).
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;

        public bool emitting { get; set; } = true;

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public void Clear() { }
    }
}
