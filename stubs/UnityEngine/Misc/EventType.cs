// Stand-in for UnityEngine.EventType: the kind of an immediate-mode GUI event.
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        Layout = 8,
        Used = 12,
    }
}
