// Stand-in for UnityEngine.GradientMode: blended or stepped gradient keys.
namespace UnityEngine
{
    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1,
    }
}
