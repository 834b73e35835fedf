// Stand-in for UnityEngine.EventSystems.ISubmitHandler: a component that receives the OnSubmit event.
namespace UnityEngine.EventSystems
{
    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }
}
