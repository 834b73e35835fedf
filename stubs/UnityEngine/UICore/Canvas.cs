// Stand-in for UnityEngine.Canvas: the root of a UI tree. Nothing is drawn; its children are the UI that the
// player lists.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
    }
}
