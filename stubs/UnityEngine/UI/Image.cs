// Stand-in for UnityEngine.UI.Image: a sprite on the UI, with its fill amount (0..1).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;

        public enum Type
        {
            Simple = 0,
            Filled = 3,
        }

        public Sprite sprite { get; set; }

        public Type type { get; set; }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        public override Material material
        {
            get => base.material;
            set => base.material = value;
        }
    }
}
