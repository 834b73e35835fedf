// Stand-in for UnityEngine.TextAnchor: where text or layout children anchor within their rectangle.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        MiddleCenter = 4,
    }
}
