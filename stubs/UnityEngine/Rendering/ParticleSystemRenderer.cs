// Stand-in for UnityEngine.ParticleSystemRenderer: a renderer, plain state (nothing is drawn).
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer
    {
    }
}
