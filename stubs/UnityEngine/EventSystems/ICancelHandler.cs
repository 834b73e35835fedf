// Stand-in for UnityEngine.EventSystems.ICancelHandler: a component that receives the OnCancel event.
namespace UnityEngine.EventSystems
{
    public interface ICancelHandler : IEventSystemHandler
    {
        void OnCancel(BaseEventData eventData);
    }
}
