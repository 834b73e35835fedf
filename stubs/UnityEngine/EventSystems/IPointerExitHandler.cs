// Stand-in for UnityEngine.EventSystems.IPointerExitHandler: a component that receives the OnPointerExit event.
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
