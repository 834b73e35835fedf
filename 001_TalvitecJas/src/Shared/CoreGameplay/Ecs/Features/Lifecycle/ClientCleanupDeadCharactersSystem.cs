/*
 * Performs one-time client-side teardown for characters that the server context marks dead. Each
 * frame it scans the Character+Dead server group and, for each entity not yet handled, disables
 * colliders on the matching client views of the character and its whole server-side child tree. It
 * then stops shooting on weapons that are direct client children. Handled ids go into a set that
 * is never cleared, so each id is processed at most once for the lifetime of the system.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle
{
    public class ClientCleanupDeadCharactersSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        /// <summary>
        /// Ids already handled; an id that enters the dead group again later is skipped.
        /// </summary>
        private readonly HashSet<CcgEntityId> _processed;

        private readonly IGroup<ServerEntity> _deadCharacters;

        public ClientCleanupDeadCharactersSystem(Contexts contexts)
        {
            _contexts = contexts;
            _deadCharacters = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.Character, ServerMatcher.Dead));
            _processed = new HashSet<CcgEntityId>();
        }

        public void Execute()
        {
            foreach (ServerEntity entity in _deadCharacters)
            {
                CcgEntityId entityId = entity.entityIdentity.value;

                if (_processed.Contains(entityId))
                    continue;

                RemovePhysics(entityId);
                DisableWeapons(entityId);

                _processed.Add(entityId);
            }
        }

        private void RemovePhysics(CcgEntityId entityId)
        {
            // Recurses depth-first through server children by parent id before handling this
            // entity, so for a character holding a weapon with an attachment, the attachment is
            // disabled first, then the weapon, then the character; children without EntityIdentity
            // are skipped because their id is the lookup key.
            HashSet<ServerEntity> children = _contexts.server.GetEntitiesWithParent(entityId);

            if (children is { Count: > 0 })
            {
                foreach (ServerEntity child in children)
                {
                    if (!child.hasEntityIdentity)
                        continue;

                    RemovePhysics(child.entityIdentity.value);
                }
            }
            
            // The server id reaches the client entity through the EntityIdentity index; entities
            // without a client counterpart or a view are left alone, and only controllers
            // implementing ICollidersController are touched.
            ClientEntity clientEntity = _contexts.client.GetEntityWithEntityIdentity(entityId);
            
            if (clientEntity is null)
                return;
            
            if (clientEntity.hasView)
            {
                if (clientEntity.view.Controller is ICollidersController collidersController)
                    collidersController.DisableColliders();
            }
        }

        private void DisableWeapons(CcgEntityId entityId)
        {
            // Looks only at direct client children, unlike RemovePhysics, and only those with a
            // Weapon component have their shoot flag cleared.
            HashSet<ClientEntity> children = _contexts.client.GetEntitiesWithParent(entityId);

            if (children is not { Count: > 0 })
                return;
            
            foreach (ClientEntity child in children)
            {
                if (child.hasWeapon)
                    child.isShoot = false;
            }
        }
    }
}
