/*
 * Keeps the minimap's unit markers in step with the set of visible, living characters on every
 * Execute. Characters that already have a marker get a position update. New characters with an
 * owner other than the local player get a friend-or-foe marker. Markers whose character left the
 * group are removed. _uiEntities persists between frames, while the other two sets are scratch
 * space cleared each run.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class MinimapSyncCharactersProcessor : BaseMinimapEntityProcessor
    {
        /// <summary>
        /// Characters that have visibility, a visible team and an identity, excluding any marked
        /// dead.
        /// </summary>
        private readonly IGroup<ClientEntity> _visibleCharacters;
        
        /// <summary>
        /// Ids to remove this frame, collected first so that _uiEntities is not changed while it is
        /// being enumerated.
        /// </summary>
        private readonly HashSet<CcgEntityId> _removedItems = new HashSet<CcgEntityId>();
        /// <summary>
        /// Ids seen in the group this frame, used to find markers whose character disappeared.
        /// </summary>
        private readonly HashSet<CcgEntityId> _cachedHashSet = new HashSet<CcgEntityId>();
        /// <summary>
        /// Ids that currently have a marker on the screen.
        /// </summary>
        private readonly HashSet<CcgEntityId> _uiEntities = new HashSet<CcgEntityId>();
        
        public MinimapSyncCharactersProcessor(Contexts contexts, GuiControllerMinimapScreen screen) : base(contexts, screen)
        {
            _visibleCharacters = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.VisibilityMarker, ClientMatcher.Character, ClientMatcher.VisibleTeam, ClientMatcher.EntityIdentity).NoneOf(ClientMatcher.Dead));
        }
        public override void Execute()
        {
            // Nothing is synced until a local player exists, because ownership comparison needs
            // its id.
            if (!Contexts.client.hasLocalPlayer)
                return;
            
            _removedItems.Clear();
            _cachedHashSet.Clear();
            foreach (var character in _visibleCharacters)
            {
                var id = character.entityIdentity.value;
                
                _cachedHashSet.Add(id);
                // A character without an owner id never gets a marker.
                if (_uiEntities.Contains(id))
                {
                    // A missing position puts the marker at the origin. The minimap uses the world
                    // x/z plane.
                    var pos = character.hasPosition ? character.position.value : Vector3.zero;
                    Screen.UpdatePosition(id, new Vector2(pos.x, pos.z));
                }
                else if (character.hasOwnerId)
                {
                    var localOwnerId = Contexts.client.localPlayer.Id;
                    var characterOwnerId = character.ownerId.Value;
                    // The local player's own characters are skipped and never added to
                    // _uiEntities, so this check repeats every frame.
                    if (localOwnerId == characterOwnerId)
                        continue;
                    
                    var localOwner = Contexts.server.GetEntityWithActor(localOwnerId);
                    var characterOwner = Contexts.server.GetEntityWithActor(characterOwnerId);

                    Union union;
                    // Same team means Union. If either owner has no team, the character counts as
                    // an enemy.
                    if (localOwner.hasTeam && characterOwner.hasTeam)
                    {
                        union = localOwner.team.value == characterOwner.team.value ? Union.Union : Union.Enemy;
                    }
                    else
                    {
                        union = Union.Enemy;
                    }
                    
                    var pos = character.hasPosition ? character.position.value : Vector3.zero;
                    Screen.CreateUnit(id, union, new Vector2(pos.x, pos.z));
                    
                    _uiEntities.Add(id);
                }
            }

            // Any marked id not seen this frame, for example because its character died or lost
            // visibility, is queued for removal.
            foreach (var id in _uiEntities)
            {
                if (!_cachedHashSet.Contains(id))
                {
                    _removedItems.Add(id);
                }
            }

            foreach (var removedItem in _removedItems)
            {
                Screen.RemoveUnit(removedItem);
                _uiEntities.Remove(removedItem);
            }
        }
    }
}
