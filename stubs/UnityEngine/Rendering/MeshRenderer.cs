// Stand-in for UnityEngine.MeshRenderer: a renderer, plain state (nothing is drawn).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
