/*
 * Ownership, team and liveness helpers for AI logic, working on client entities, server entities
 * and Unity transforms. The client-entity overloads look up the server entity by identity and pass
 * the check to the server-entity overloads. The transform helpers find the nearest IViewController
 * among the parents and read its entity. IsEnemy compares teams and compares owners only when both
 * team ids are negative.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public static class AiCompanion
    {
        public static bool ControlledBy(this ClientEntity entity, Contexts contexts, CcgActorId localPlayerId)
        {
            if (!entity.hasEntityIdentity)
            {
                return false;
            }

            var serverEntity = contexts.server.GetEntityWithEntityIdentity(entity.entityIdentity.value);
            if (serverEntity == null)
            {
                return false;
            }

            return serverEntity.ControlledBy(localPlayerId);
        }

        /// <summary>
        /// True when the player holds the AI brain. Otherwise an entity with an Actor compares its
        /// own actor id, and an entity without one compares its owner id. Unlike OwnerIs, an actor
        /// entity is matched by its own id and not by its owner.
        /// </summary>
        public static bool ControlledBy(this ServerEntity entity, CcgActorId localPlayerId)
        {
            if (entity.hasAiBrain && entity.aiBrain.ownerId == localPlayerId)
            {
                return true;
            }

            if (!entity.hasActor)
            {
                return entity.ownerId.Value == localPlayerId;
            }

            return entity.actor.ActorId == localPlayerId;
        }

        public static bool OwnerIs(this ClientEntity entity, Contexts contexts, CcgActorId localPlayerId)
        {
            if (!entity.hasEntityIdentity)
            {
                return false;
            }

            var serverEntity = contexts.server.GetEntityWithEntityIdentity(entity.entityIdentity.value);
            if (serverEntity == null)
            {
                return false;
            }

            return serverEntity.OwnerIs(localPlayerId);
        }

        /// <summary>
        /// True when the player holds the entity's AI brain or is its owner. ownerId is read
        /// without checking that it exists.
        /// </summary>
        public static bool OwnerIs(this ServerEntity entity, CcgActorId localPlayerId)
        {
            if (entity.hasAiBrain && entity.aiBrain.ownerId == localPlayerId)
            {
                return true;
            }

            return entity.ownerId.Value == localPlayerId;
        }

        /// <summary>
        /// Alive means the server entity has Health with a value other than zero. A missing view,
        /// entity or server entity counts as not alive.
        /// </summary>
        public static bool IsAlive(Transform go)
        {
            var view = go.GetComponentInParent<IViewController>();
            if (view == null || view.Entity == null)
            {
                return false;
            }
            
            var serverEntity = view.Contexts.server.GetEntityWithEntityIdentity(view.Entity.entityIdentity.value);
            if (serverEntity == null)
            {
                return false;
            }

            return serverEntity.hasHealth && serverEntity.health.value != 0;
        }
        
        /// <summary>
        /// Returns the team of the owning actor, not of the entity itself. It returns Team.None.Id
        /// when the view, the owner, the owner's server entity or its Team component is missing.
        /// </summary>
        public static int GetTeam(Transform go)
        {
            var viewController = go.GetComponentInParent<IViewController>();
            var owner = GetOwner(go);
            if (viewController == null || viewController.Entity == null || owner == Maybe<CcgActorId>.None)
            {
                return Team.None.Id;
            }

            if (!owner.TryGet(out var ownerId))
            {
                return Team.None.Id;
            }
            
            var serverEntity = viewController.Contexts.server.GetEntityWithActor(ownerId);
            if (serverEntity == null || !serverEntity.hasTeam)
            {
                return Team.None.Id;
            }
            
            return serverEntity.team.value.Id;
        }
        
        public static Maybe<CcgActorId> GetOwner(Transform go)
        {
            var viewController = go.GetComponentInParent<IViewController>();
            if (viewController == null || viewController.Entity == null || !viewController.Entity.hasOwnerId)
            {
                return Maybe<CcgActorId>.None;
            }

            return Maybe<CcgActorId>.Some(viewController.Entity.ownerId.Value);
        }

        /// <summary>
        /// When both team ids are negative, ownership decides instead, and the target is an enemy
        /// unless both owners are known and equal. In every other case, differing team ids mean an
        /// enemy.
        /// </summary>
        public static bool IsEnemy(Transform go, int ourTeam, Maybe<CcgActorId> ownerId)
        {
            var team = GetTeam(go);
            if (team < 0 && ourTeam < 0)
            {
                return IsNotMyObject(go, ownerId);
            }

            return team != ourTeam;
        }

        private static bool IsNotMyObject(Transform go, Maybe<CcgActorId> originalOwnerId)
        {
            var owner = GetOwner(go);
            // A missing owner on either side counts as not my object.
            return !owner.TryGet(out var ownerId) || !originalOwnerId.TryGet(out var originalId) || ownerId.Value != originalId.Value;
        }
    }
}
