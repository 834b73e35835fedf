/*
 * Binds the boss's Unity transform to the entity position. The view copies the position from the
 * entity, writes it back on request, and moves directly without any collision handling.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class BigTurretBossViewController : ViewControllerBase, IPhysicsViewController, IPhysicsDisableExtrapolation
    {
        public Vector3 Position => transform.position;

        /// <summary>
        /// The extrapolation flag is ignored, so the view always snaps to the entity position.
        /// </summary>
        public void UpdateViewWithDataFromEntity(bool extrapolation)
        {
            transform.position = Entity.position.value;
        }

        public void UpdateEntityWithDataFromView()
        {
            Entity.ReplacePosition(transform.position);
        }

        /// <summary>
        /// Returns the requested position unchanged, so callers always get the exact target back.
        /// </summary>
        public Vector3 MoveTo(Vector3 newPosition)
        {
            transform.position = newPosition;
            return newPosition;
        }
    }
}
