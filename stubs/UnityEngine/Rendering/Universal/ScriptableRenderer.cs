// Stand-in for UnityEngine.Rendering.Universal.ScriptableRenderer: the renderer and its feature list (private, as in URP).
using System.Collections.Generic;

namespace UnityEngine.Rendering.Universal
{
    public abstract class ScriptableRenderer
    {
        private List<ScriptableRendererFeature> m_RendererFeatures = new List<ScriptableRendererFeature>();
    }
}
