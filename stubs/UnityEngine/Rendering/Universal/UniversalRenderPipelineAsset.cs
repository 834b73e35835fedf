// Stand-in for UnityEngine.Rendering.Universal.UniversalRenderPipelineAsset: the Universal pipeline's settings and renderer.
namespace UnityEngine.Rendering.Universal
{
    public class UniversalRenderPipelineAsset : RenderPipelineAsset
    {
        private ScriptableRenderer m_Renderer;

        public ScriptableRenderer scriptableRenderer => m_Renderer ??= new UniversalRenderer();
    }
}
