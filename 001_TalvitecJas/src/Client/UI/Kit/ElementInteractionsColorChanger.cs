/*
 * Sets the color of one Graphic from pointer events: the default color on Awake, exit and release,
 * the hovered color on enter, and the pressed color on press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.UI.Kit
{
    public sealed class ElementInteractionsColorChanger : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        [SerializeField] private Graphic _target;
        
        [SerializeField] private Color _defaultColor;
        [SerializeField] private Color _hoveredColor;
        [SerializeField] private Color _pressedColor;

        private void Awake()
        {
            _target.color = _defaultColor;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _target.color = _hoveredColor;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _target.color = _pressedColor;
        }

        /// <summary>
        /// Releasing the pointer returns to the default color even while the pointer is still over
        /// the element, so the hovered color only comes back on the next enter.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            _target.color = _defaultColor;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _target.color = _defaultColor;
        }
    }
}
