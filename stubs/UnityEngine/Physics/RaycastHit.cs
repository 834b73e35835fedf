// Stand-in for UnityEngine.RaycastHit: what a physics query hit (point, normal, distance, collider).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Vector3 barycentricCoordinate { get; set; }

        public int triangleIndex => -1;

        public Vector2 textureCoord => Vector2.zero;

        public Collider collider { get; internal set; }

        public Transform transform => collider != null ? collider.transform : null;

        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }
}
