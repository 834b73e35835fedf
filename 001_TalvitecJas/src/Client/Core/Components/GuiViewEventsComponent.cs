/*
 * Forwards pointer events from a UI event listener to the matching game events on the model.
 * Model-side code can then react to up, down, enter, exit and click without touching Unity's event
 * data. Handlers are attached on init and detached on uninit. Each one dispatches with this view
 * as sender and empty arguments, discarding the pointer data.
 */
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewEventsComponent : GuiViewComponentBase<ModelComponentUIEvents>
    {
        [UnityEngine.SerializeField] private UiEventListener listener;

        protected override void CustomInit()
        {
            base.CustomInit();
            listener.OnPointerUpEvent += HandlePointerUp;
            listener.OnPointerDownEvent += HandlePointerDown;
            listener.OnPointerEnterEvent += HandlePointerEnter;
            listener.OnPointerExitEvent += HandlePointerExit;
            listener.OnPointerClickEvent += HandlePointerClick;
        }

        private void HandlePointerExit(UnityEngine.EventSystems.PointerEventData eventData)
        {
            Model.OnPointerExit.Dispatch(this, GameEventArgs.Empty);
        }

        private void HandlePointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
        {
            Model.OnPointerEnter.Dispatch(this, GameEventArgs.Empty);
        }

        private void HandlePointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            Model.OnPointerDown.Dispatch(this, GameEventArgs.Empty);
        }

        private void HandlePointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            Model.OnPointerUp.Dispatch(this, GameEventArgs.Empty);
        }

        private void HandlePointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            Model.OnPointerClick.Dispatch(this, GameEventArgs.Empty);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // These removals must mirror the additions in CustomInit. A handler left attached
            // would keep dispatching to the model after uninit.
            listener.OnPointerUpEvent -= HandlePointerUp;
            listener.OnPointerDownEvent -= HandlePointerDown;
            listener.OnPointerEnterEvent -= HandlePointerEnter;
            listener.OnPointerExitEvent -= HandlePointerExit;
            listener.OnPointerClickEvent -= HandlePointerClick;
        }
    }
}
