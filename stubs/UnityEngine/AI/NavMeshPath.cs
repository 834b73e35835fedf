// Stand-in for UnityEngine.AI.NavMeshPath: a path's corner points and status.
namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];

        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

        public void ClearCorners() => corners = new Vector3[0];
    }
}
