// Stand-in for UnityEngine.EventSystems.PointerEventData: the data of a pointer event: where the pointer is.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }
}
