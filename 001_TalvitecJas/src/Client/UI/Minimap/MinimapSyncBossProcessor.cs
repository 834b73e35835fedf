/*
 * Shows a boss marker on a minimap screen for each client entity with the big-turret-boss
 * component and an identity that isn't dead. Each Execute compares that group with the identities
 * already shown. New ones get a marker at their current position, and ones that left the group
 * have their markers removed.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class MinimapSyncBossProcessor : BaseMinimapEntityProcessor
    {
        private readonly IGroup<ClientEntity> _visibleCharacters;
        private readonly HashSet<CcgEntityId> _cachedHashSet = new HashSet<CcgEntityId>();
        private readonly HashSet<CcgEntityId> _removedItems = new HashSet<CcgEntityId>();
        private readonly HashSet<CcgEntityId> _uiEntities = new HashSet<CcgEntityId>();

        public MinimapSyncBossProcessor(Contexts contexts, GuiControllerMinimapScreen screen)
            : base(contexts, screen)
        {
            // Excluding Dead makes a boss leave the group when it dies, which leads Execute to
            // remove its marker.
            _visibleCharacters = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.BigTurretBoss, ClientMatcher.EntityIdentity).NoneOf(ClientMatcher.Dead));
        }

        public override void Execute()
        {
            if (!Contexts.client.hasLocalPlayer)
            {
                return;
            }

            _removedItems.Clear();
            _cachedHashSet.Clear();
            foreach (ClientEntity clientEntity in _visibleCharacters)
            {
                var entityIdentity = clientEntity.entityIdentity.value;
                _cachedHashSet.Add(entityIdentity);
                if (!_uiEntities.Contains(entityIdentity))
                {
                    // Position is read only when the marker is created, and this class doesn't
                    // move it later; with no position, the marker goes at the world origin.
                    var position = clientEntity.hasPosition ? clientEntity.position.value : Vector3.zero;
                    Screen.CreateBoss(entityIdentity, new Vector2(position.x, position.z));
                    _uiEntities.Add(entityIdentity);
                }
            }

            foreach (CcgEntityId uiEntity in _uiEntities)
            {
                if (!_cachedHashSet.Contains(uiEntity))
                {
                    _removedItems.Add(uiEntity);
                }
            }

            // Removal is a second pass because _uiEntities can't be modified while it is being
            // enumerated.
            foreach (CcgEntityId removedItem in _removedItems)
            {
                Screen.RemoveBoss(removedItem);
                _uiEntities.Remove(removedItem);
            }
        }
    }
}
