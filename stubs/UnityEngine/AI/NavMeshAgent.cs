// Stand-in for UnityEngine.AI.NavMeshAgent: an agent's steering settings and path, plain state. The navigation mesh is
// empty (see NavMesh), so the agent is never on it and finds no path to its destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private NavMeshPath m_Path = new NavMeshPath();
        private Vector3 m_NextPosition;

        public float speed { get; set; } = 3.5f;

        public float angularSpeed { get; set; } = 120f;

        public float acceleration { get; set; } = 8f;

        public float stoppingDistance { get; set; }

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        public bool autoTraverseOffMeshLink { get; set; } = true;

        public bool updatePosition { get; set; } = true;

        public bool updateRotation { get; set; } = true;

        public bool updateUpAxis { get; set; } = true;

        public int areaMask { get; set; } = NavMesh.AllAreas;

        public Vector3 velocity { get; set; }

        public Vector3 destination { get; set; }

        public bool isOnNavMesh => false;

        public bool hasPath => m_Path.corners.Length > 0;

        public Vector3 pathEndPosition => hasPath ? m_Path.corners[m_Path.corners.Length - 1] : transform.position;

        public NavMeshPathStatus pathStatus => m_Path.status;

        /// <summary>
        /// Straight-line distance to the path's last corner; Unity measures the distance left along
        /// the remaining corners.
        /// </summary>
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, pathEndPosition) : float.PositiveInfinity;

        public Vector3 nextPosition
        {
            get => updatePosition ? transform.position : m_NextPosition;
            set
            {
                m_NextPosition = value;
                if (updatePosition) transform.position = value;
            }
        }

        public NavMeshPath path
        {
            get => m_Path;
            set => m_Path = value ?? new NavMeshPath();
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return NavMesh.CalculatePath(transform.position, target, areaMask, m_Path);
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => NavMesh.CalculatePath(transform.position, targetPosition, areaMask, path);

        /// <summary>
        /// Shifts the transform freely, unlike Unity, which constrains the move to the navigation
        /// mesh.
        /// </summary>
        public void Move(Vector3 offset) => transform.position += offset;
    }
}
