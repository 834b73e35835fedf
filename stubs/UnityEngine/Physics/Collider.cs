// Stand-in for UnityEngine.Collider: a collision shape on an object, plain state (no physics engine). Its bounds are the
// shape's local box placed at the Transform.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public PhysicMaterial sharedMaterial { get; set; }

        public PhysicMaterial material
        {
            get => sharedMaterial;
            set => sharedMaterial = value;
        }

        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.zero);

        public Bounds bounds
        {
            get
            {
                var local = LocalBounds;
                var center = transform.TransformPoint(local.center);
                var size = Vector3.Scale(local.size, transform.lossyScale);
                var r = transform.rotation;
                // The box turned by the rotation, then boxed again along the world axes.
                var ax = r * new Vector3(size.x, 0f, 0f);
                var ay = r * new Vector3(0f, size.y, 0f);
                var az = r * new Vector3(0f, 0f, size.z);
                var world = new Vector3(
                    Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                    Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
                return new Bounds(center, world);
            }
        }

        public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return false;
        }
    }
}
