/*
 * Registers this part on an entity as both its visibility member and its aim point provider,
 * exposing a list of pivots and a center point. Embed and detach add and remove the two components
 * together.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class VisibilityMemberViewControllerPart : MonoBehaviour, IVisibilityMemberView, IViewControllerPart, IAimPointProvider
    {
        [SerializeField] private List<VisibilityPivot> pivots;
        [SerializeField] private Transform center;

        public List<VisibilityPivot> Pivots => pivots;

        /// <summary>
        /// Falls back to this object's own position when no center transform is assigned.
        /// </summary>
        public Vector3 Center => center != null ? center.position : transform.position;

        [ContextMenu("up")]
        private void OnValidate()
        {
            // An editor-time check that only logs an error and does not stop an empty list from
            // being used.
            if (pivots == null ||
                pivots.Count == 0)
            {
                Debug.LogError($"{gameObject}.{this} visiblePivots can't be empty");
            }
        }

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddVisibilityMember(this);
            entity.AddAimPointProvider(this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveVisibilityMember();
            entity.RemoveAimPointProvider();
        }

        public Transform GetAimPoint(int index)
        {
            // The index must be within the pivots list; an out-of-range index throws.
            return pivots[index].pivot;
        }
    }
}
