// Stand-in for UnityEngine.Rendering.Universal.ScriptableRendererFeature: an optional pass of the renderer, switched on or off.
namespace UnityEngine.Rendering.Universal
{
    public abstract class ScriptableRendererFeature : ScriptableObject
    {
        [SerializeField]
        private bool m_Active = true;

        public bool isActive => m_Active;

        public void SetActive(bool active) => m_Active = active;
    }
}
