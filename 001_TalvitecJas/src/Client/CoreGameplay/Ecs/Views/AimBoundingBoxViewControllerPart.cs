/*
 * Exposes a renderer's world-space bounds to the aiming feature as the entity's aim bounding box.
 * The component registers itself on the entity when embedded and removes that registration when
 * detached. In the editor it marks points around the bounds with red spheres, so the box used for
 * aiming can be checked against the model.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class AimBoundingBoxViewControllerPart : MonoBehaviour, IViewControllerPart, IAimBoundingBoxView
    {
        [SerializeField] private Renderer targetBoundingBox;
        
        /// <summary>
        /// Reads the renderer's bounds on every call, so the box follows the renderer as it moves
        /// or animates.
        /// </summary>
        public Bounds GetBounds() => targetBoundingBox.bounds;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddAimBoundingBox(this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveAimBoundingBox();
        }

        private void OnDrawGizmos()
        {
            // Without an assigned renderer there are no bounds to read, so nothing is drawn.
            if (targetBoundingBox == null)
            {
                return;
            }
            
            var bounds = GetBounds();
            var center = bounds.center;
            var extents = bounds.extents;

            // Each point is the center moved by plus or minus the extent on each axis; for center
            // (0,1,0) and extents (1,1,1) the first entry is (1,2,1).
            var points = new List<Vector3>
            {
                new(center.x + extents.x, center.y + extents.y, center.z + extents.z),
                new(center.x + extents.x, center.y + extents.y, center.z - extents.z),
                new(center.x + extents.x, center.y - extents.y, center.z + extents.z),
                new(center.x + extents.x, center.y - extents.y, center.z - extents.z),
                new(center.x + extents.x, center.y - extents.y, center.z - extents.z),
                new(center.x - extents.x, center.y + extents.y, center.z + extents.z),
                new(center.x - extents.x, center.y + extents.y, center.z + extents.z),
                new(center.x - extents.x, center.y + extents.y, center.z - extents.z),
                new(center.x - extents.x, center.y - extents.y, center.z + extents.z),
                new(center.x - extents.x, center.y - extents.y, center.z - extents.z),
            };

            foreach (var point in points)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(point, 0.3f);
            }
        }
    }
}
