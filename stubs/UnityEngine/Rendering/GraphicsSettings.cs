// Stand-in for UnityEngine.Rendering.GraphicsSettings: the project's graphics settings, plain state. The project renders
// with the Universal pipeline; its settings asset is art, so a blank one stands in.
namespace UnityEngine.Rendering
{
    public sealed class GraphicsSettings : Object
    {
        private static RenderPipelineAsset s_Asset;

        public static RenderPipelineAsset currentRenderPipeline => renderPipelineAsset;

        public static RenderPipelineAsset renderPipelineAsset
        {
            get => s_Asset ??= ScriptableObject.CreateInstance<Universal.UniversalRenderPipelineAsset>();
            set => s_Asset = value;
        }
    }
}
