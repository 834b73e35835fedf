/*
 * MonoBehaviour that registers itself as a client entity's area checker when embedded and removes
 * that component on detach.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area
{
    public class AreaCheckerDescriptor: MonoBehaviour, IViewControllerPart, IInsideAreaChecker
    {
        [SerializeField] private List<Collider> colliders;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddAreaChecker(this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveAreaChecker();
        }

        public bool IsInside(Vector3 pos)
        {
            foreach (var col in colliders)
            {
                // Collider.bounds is a world-space axis-aligned box, so this tests the box, not
                // the collider's exact shape; an empty list yields false.
                if (col.bounds.Contains(pos))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
