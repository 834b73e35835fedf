// Stand-in for UnityEngine.CharacterController: a capsule moved by Move, which moves the Transform by exactly the given
// delta (nothing collides: no physics engine) and records the velocity of the move.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        public float slopeLimit { get; set; } = 45f;

        public float minMoveDistance { get; set; } = 0.001f;

        public bool isGrounded { get; private set; }

        public Vector3 velocity { get; private set; }

        public CollisionFlags collisionFlags { get; private set; }

        internal override Bounds LocalBounds => new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f));

        public CollisionFlags Move(Vector3 motion)
        {
            if (motion.sqrMagnitude >= minMoveDistance * minMoveDistance) transform.position += motion;
            var dt = Time.deltaTime;
            velocity = dt > 0f ? motion / dt : Vector3.zero;
            collisionFlags = CollisionFlags.None;
            isGrounded = false;
            return collisionFlags;
        }
    }
}
