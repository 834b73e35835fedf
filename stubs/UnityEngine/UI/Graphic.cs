// Stand-in for UnityEngine.UI.Graphic: the base of drawn UI elements: plain state (colour, material), nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public virtual Material material { get; set; }

        public RectTransform rectTransform => transform as RectTransform;
    }
}
