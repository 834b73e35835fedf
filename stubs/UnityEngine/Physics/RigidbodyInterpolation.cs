// Stand-in for UnityEngine.RigidbodyInterpolation: how a body's drawn position is smoothed.
namespace UnityEngine
{
    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
    }
}
