// Stand-in for UnityEngine.EventSystems.ISelectHandler: a component that receives the OnSelect event.
namespace UnityEngine.EventSystems
{
    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }
}
