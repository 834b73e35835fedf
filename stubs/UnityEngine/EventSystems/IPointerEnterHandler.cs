// Stand-in for UnityEngine.EventSystems.IPointerEnterHandler: a component that receives the OnPointerEnter event.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
