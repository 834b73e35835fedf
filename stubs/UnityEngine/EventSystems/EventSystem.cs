// Stand-in for UnityEngine.EventSystems.EventSystem: the UI event system: the selected object. The player sends pointer events through ExecuteEvents.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Sends deselect then select when the selection changes; disabling the current system leaves
    /// current null here, while Unity promotes another enabled system.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (currentSelectedGameObject == selected) return;
            var data = new BaseEventData(this);
            if (currentSelectedGameObject != null)
                ExecuteEvents.Execute<IDeselectHandler>(currentSelectedGameObject, data, (h, d) => h.OnDeselect(d));
            currentSelectedGameObject = selected;
            if (selected != null)
                ExecuteEvents.Execute<ISelectHandler>(selected, data, (h, d) => h.OnSelect(d));
        }

        protected virtual void OnEnable()
        {
            if (current == null) current = this;
        }

        protected virtual void OnDisable()
        {
            if (current == this) current = null;
        }
    }
}
