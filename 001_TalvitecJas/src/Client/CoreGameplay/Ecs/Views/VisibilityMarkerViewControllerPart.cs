/*
 * Publishes a transform pivot to the entity as its visibility marker, attaching this part when it
 * is embedded and removing the marker when it is detached.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class VisibilityMarkerViewControllerPart : MonoBehaviour, IViewControllerPart,
        IVisibilityMarkerPositionProvider
    {
        [SerializeField] private Transform pivot;

        public Transform Pivot => pivot;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddVisibilityMarker(this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            // The presence check lets detach run on an entity that already lost the marker.
            if (entity.hasVisibilityMarker)
                entity.RemoveVisibilityMarker();
        }
    }
}
