/*
 * Adds a minimap marker once for each server entity with a blocked map area, keyed by entity
 * identity. Markers are only ever added here, never updated or removed, and position and area id
 * are read when the entity is first seen.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class MinimapSyncBlockedAreasProcessor : BaseMinimapEntityProcessor
    {
        private readonly IGroup<ServerEntity> _entities;
        /// <summary>
        /// Identities already given a marker; prevents the same area from being created again on
        /// later frames.
        /// </summary>
        private readonly HashSet<CcgEntityId> _addedEntities = new HashSet<CcgEntityId>();

        public MinimapSyncBlockedAreasProcessor(Contexts contexts, GuiControllerMinimapScreen screen)
            : base(contexts, screen)
        {
            _entities = contexts.server.GetGroup(ServerMatcher.BlockedMapArea);
        }

        public override void Execute()
        {
            foreach (ServerEntity serverEntity in _entities)
            {
                var ccgEntityId = serverEntity.entityIdentity.value;
                if (!_addedEntities.Contains(ccgEntityId))
                {
                    AddEntity(ccgEntityId, serverEntity);
                }
            }
        }

        private void AddEntity(CcgEntityId entityId, ServerEntity entity)
        {
            Screen.CreateBlockedArea(entityId, entity.position.value, entity.blockedMapArea.id.value);
            _addedEntities.Add(entityId);
        }
    }
}
