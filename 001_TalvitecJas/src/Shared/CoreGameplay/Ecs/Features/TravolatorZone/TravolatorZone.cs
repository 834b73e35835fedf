/*
 * Scene component that configures one push zone: the collider it covers, a transform whose forward
 * gives the push direction, a speed, a priority, and whether it acts on grounded objects, airborne
 * objects or both. The load system wraps each one in a client entity, and the force system reads
 * these fields every frame.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone
{
    /// <summary>
    /// Acceleration zone.
    /// Physic objects got an acceleration when they are in zone. 
    /// </summary>
    public class TravolatorZone : MonoBehaviour
    {
        [Tooltip("A collider to check is physics object in this zone")]
        public Collider bounds;
        
        /// <summary>
        /// FormerlySerializedAs keeps values that scenes saved under the old field name.
        /// </summary>
        [FormerlySerializedAs("accelerationDirection")]
        [Tooltip("A direction of an acceleration force")]
        public Transform forceDirection;

        /// <summary>
        /// The force vector added to an object is forceDirection.forward times this value.
        /// </summary>
        [FormerlySerializedAs("acceleration")]
        [Tooltip("A speed of external force which applies to object in zone in acceleration direction")]
        public float speed;

        /// <summary>
        /// Compared only among zones that contain the object and match its grounded state.
        /// </summary>
        [Tooltip("A priority of intersected zones. Acceleration of zones with same priority are sum of them accelerations. Acceleration of zones with higher priority overrides zones with lower priority.")]
        public int priority;

        [Tooltip("Determines that this acceleration zone work with flying entities.")]
        public bool airForce;
        
        /// <summary>
        /// A zone with both flags off never affects anything.
        /// </summary>
        [Tooltip("Determines that this acceleration zone work with ground entities.")]
        public bool groundForce = true;
    }
}
