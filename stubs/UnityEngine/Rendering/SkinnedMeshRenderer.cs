// Stand-in for UnityEngine.SkinnedMeshRenderer: a renderer of a skinned mesh, plain state (nothing is drawn).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        public Transform[] bones { get; set; } = new Transform[0];
    }
}
