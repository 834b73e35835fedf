// Stand-in for UnityEngine.Rendering.Universal.UniversalRenderer: the Universal pipeline's default renderer.
namespace UnityEngine.Rendering.Universal
{
    public sealed class UniversalRenderer : ScriptableRenderer
    {
    }
}
