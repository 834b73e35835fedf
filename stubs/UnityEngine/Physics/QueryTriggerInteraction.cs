// Stand-in for UnityEngine.QueryTriggerInteraction: whether a physics query hits trigger colliders.
namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
    }
}
