// Stand-in for UnityEngine.AI.NavMeshPathStatus: whether a path reaches its target.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathInvalid = 2,
    }
}
