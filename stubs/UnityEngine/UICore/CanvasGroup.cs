// Stand-in for UnityEngine.CanvasGroup: alpha and interactivity for a UI subtree. Selectables under a group that is
// not interactable do not react (see UnityEngine.UI.Selectable.IsInteractable).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = Mathf.Clamp01(value);
        }

        public bool interactable { get; set; } = true;
    }
}
