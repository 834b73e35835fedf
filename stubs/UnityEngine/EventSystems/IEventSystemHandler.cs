// Stand-in for UnityEngine.EventSystems.IEventSystemHandler: the base of the handler interfaces that UI events are sent to.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
