using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace Talvitec.Jas.Client.UI.Hud
{
    /// <summary>
    /// The renderer pass that outlines the selected target. Its colour is one static value shared
    /// by every instance of the feature.
    /// </summary>
    public class OutlineRendererFeature : ScriptableRendererFeature
    {
        public static Color OutlineColor { get; set; }
    }
}
