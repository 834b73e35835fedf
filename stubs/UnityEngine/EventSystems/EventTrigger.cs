// Stand-in for UnityEngine.EventSystems.EventTrigger: a component that calls the callbacks of its entries when it receives their pointer events.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Invokes the callbacks of entries that match the event; only enter, exit, down, up and click
    /// reach them here, while Unity's also relays drag, drop, scroll, selection, move, submit and
    /// cancel events.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler,
        IPointerUpHandler, IPointerClickHandler
    {
        public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        private System.Collections.Generic.List<Entry> m_Delegates;

        public System.Collections.Generic.List<Entry> triggers
        {
            get => m_Delegates ??= new System.Collections.Generic.List<Entry>();
            set => m_Delegates = value;
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);

        public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);

        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);

        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);

        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
            {
                if (entry.eventID == id)
                    entry.callback?.Invoke(eventData);
            }
        }
    }
}
