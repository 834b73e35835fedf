/*
 * Gives the entity an area-of-effect hit shape: an ellipse with two radii, a segment count and an
 * offset from the object. The editor gizmo draws the same ellipse.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class AoeHitBoundsViewControllerPart : MonoBehaviour, IViewControllerPart
    {
        [SerializeField] private Transform hitCenter;
        [SerializeField] private float hitRadiusX = 4f;
        [SerializeField] private float hitRadiusZ = 4f;
        [SerializeField, Min(8)] private int hitSegments = 8;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            // The offset is a plain world-space difference, not rotated into local axes. Hit
            // center (5,0,3) with the object at (2,0,1) gives (3,0,2). With no hit center
            // assigned, the offset is zero.
            var hitCenterLocalPosition = hitCenter == null
                ? Vector3.zero
                : hitCenter.position - transform.position;
            entity.AddAoeHitBounds(hitCenterLocalPosition, hitSegments, hitRadiusX, hitRadiusZ);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveAoeHitBounds();
        }

        private void OnDrawGizmos()
        {
            var t = transform;
            DebugUtils.DrawEllipseGizmo(
                hitCenter != null ? hitCenter.position : t.position,
                t.forward,
                Vector3.up,
                hitRadiusX,
                hitRadiusZ,
                Mathf.Max(8, hitSegments),
                Color.red);
        }
    }
}
