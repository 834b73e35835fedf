// Stand-in for UnityEngine.Rendering.RenderPipelineAsset: a render pipeline's settings asset.
namespace UnityEngine.Rendering
{
    public abstract class RenderPipelineAsset : ScriptableObject
    {
    }
}
