// Stand-in for UnityEngine.EventSystems.IDeselectHandler: a component that receives the OnDeselect event.
namespace UnityEngine.EventSystems
{
    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }
}
