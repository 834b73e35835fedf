// Stand-in for UnityEngine.EventSystems.IPointerUpHandler: a component that receives the OnPointerUp event.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
