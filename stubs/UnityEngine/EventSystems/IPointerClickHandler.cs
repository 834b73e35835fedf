// Stand-in for UnityEngine.EventSystems.IPointerClickHandler: a component that receives the OnPointerClick event.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
