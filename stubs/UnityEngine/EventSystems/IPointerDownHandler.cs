// Stand-in for UnityEngine.EventSystems.IPointerDownHandler: a component that receives the OnPointerDown event.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
