/*
 * Ground check that returns whether the object is grounded, plus the check and stick distances, an
 * edge-fall vector and the hit. The second overload takes an explicit origin and distance.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics {
    public interface IGroundCheckBehaviour {
        bool IsOnGround(out float checkDistance, out float stickDistance, out Vector3 edgeFall, out RaycastHit hit);
        bool IsOnGround(Vector3 origin, float distance, out float checkDistance, out float stickDistance, out Vector3 edgeFall, out RaycastHit hit);
    }
}
