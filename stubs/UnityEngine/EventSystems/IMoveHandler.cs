// Stand-in for UnityEngine.EventSystems.IMoveHandler: a component that receives the OnMove event.
namespace UnityEngine.EventSystems
{
    public interface IMoveHandler : IEventSystemHandler
    {
        void OnMove(AxisEventData eventData);
    }
}
