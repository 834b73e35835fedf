// Stand-in for UnityEngine.UI.Selectable: the base of UI controls that react to the pointer: interactable state and the visual state changes (DoStateTransition) that pointer events cause. A control does not react when it or a CanvasGroup above it is not interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,
        IPointerExitHandler, ISelectHandler, IDeselectHandler, IMoveHandler
    {
        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            Disabled,
        }

        private bool m_Interactable = true;
        private bool m_PointerInside;
        private bool m_PointerDown;
        private bool m_HasSelection;

        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                EvaluateAndTransition();
            }
        }

        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable) return false;
            }

            return true;
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (m_PointerDown) return SelectionState.Pressed;
                if (m_HasSelection) return SelectionState.Selected;
                if (m_PointerInside) return SelectionState.Highlighted;
                return SelectionState.Normal;
            }
        }

        /// <summary>
        /// Empty here: no tint, sprite swap or animation is applied, unlike Unity, which shows each
        /// state this way.
        /// </summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
        }

        /// <summary>
        /// Any pointer button presses the control here, unlike Unity, which reacts to the left
        /// button only and also selects the control.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            m_PointerDown = true;
            EvaluateAndTransition();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            m_PointerDown = false;
            EvaluateAndTransition();
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            m_PointerInside = true;
            EvaluateAndTransition();
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            m_PointerInside = false;
            EvaluateAndTransition();
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            m_HasSelection = true;
            EvaluateAndTransition();
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            m_HasSelection = false;
            EvaluateAndTransition();
        }

        /// <summary>
        /// Empty here, unlike Unity, which moves the selection to the neighbouring control in the
        /// given direction.
        /// </summary>
        public virtual void OnMove(AxisEventData eventData)
        {
        }

        protected virtual void OnEnable()
        {
            EvaluateAndTransition();
        }

        private void EvaluateAndTransition()
        {
            if (!IsActive()) return;
            DoStateTransition(currentSelectionState, false);
        }
    }
}
