// Stand-in for UnityEngine.UI.ScrollRect: a scrolled view: the content moves inside the viewport; normalizedPosition is 0..1 on each axis.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private Vector2 m_NormalizedPosition;
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content { get; set; }

        public RectTransform viewport { get; set; }

        public bool horizontal { get; set; } = true;

        public bool vertical { get; set; } = true;

        public Scrollbar verticalScrollbar { get; set; }

        /// <summary>
        /// Setting this only records the clamped value and moves the vertical scrollbar; content is
        /// not moved, unlike Unity.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get => m_NormalizedPosition;
            set
            {
                var clamped = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (m_NormalizedPosition == clamped) return;
                m_NormalizedPosition = clamped;
                if (verticalScrollbar != null) verticalScrollbar.value = clamped.y;
                m_OnValueChanged.Invoke(clamped);
            }
        }

        public ScrollRectEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }
    }
}
