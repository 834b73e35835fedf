/*
 * Mirrors every server beacon on a minimap screen each frame, as seen from the local player's
 * team. For each beacon it derives the capture progress and which side that progress favours. It
 * also classes the owner and any invader as ally, enemy or neutral, then creates or updates the
 * beacon's marker. Markers for ids seen on an earlier frame but missing now are removed.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class MinimapSyncBeaconsProcessor : BaseMinimapEntityProcessor
    {
        private readonly IGroup<ServerEntity> _beacons;
        /// <summary>
        /// _uiEntities holds ids that have a marker; _cachedHashSet holds this frame's ids and
        /// _removedItems the ones that vanished, both cleared each Execute.
        /// </summary>
        private readonly HashSet<uint> _removedItems = new HashSet<uint>();
        private readonly HashSet<uint> _cachedHashSet = new HashSet<uint>();
        private readonly HashSet<uint> _uiEntities = new HashSet<uint>();

        public MinimapSyncBeaconsProcessor(Contexts contexts, GuiControllerMinimapScreen screen)
            : base(contexts, screen)
        {
            _beacons = contexts.server.GetGroup(ServerMatcher.BeaconState);
        }

        public override void Execute()
        {
            if (!Contexts.client.hasLocalPlayer)
            {
                return;
            }

            CcgActorId localPlayerId = Contexts.client.localPlayer.Id;
            ServerEntity playerServerEntity = Contexts.server.GetEntityWithActor(localPlayerId);

            if (!playerServerEntity.hasTeam)
            {
                return;
            }
            Team myTeam = playerServerEntity.team.value;
            _removedItems.Clear();
            _cachedHashSet.Clear();
            
            foreach (ServerEntity beacon in _beacons)
            {
                uint beaconId = beacon.beacon.id;
                _cachedHashSet.Add(beaconId);
                
                var metaEntity = Contexts.meta.GetEntityWithBeacon(beaconId);
                
                var beaconState = beacon.beaconState;
                // Progress is the magnitude of points over the description's capacity; the sign of
                // points is read separately to pick the side.
                var progress = Mathf.Abs(beaconState.points / metaEntity.beaconDescription.pointsCapacity);
                // Positive points count for team A, zero or negative for team B; for a player on
                // team A, points of -30 give Enemy.
                Union progressUnion = (beaconState.points > 0 ? Team.A : Team.B) == myTeam ? Union.Union : Union.Enemy;
                
                Union ownerUnion;
                // No owner gives Neutral; an owner equal to the player's team gives Union, any
                // other team Enemy.
                if (beaconState.owner.HasValue)
                {
                    ownerUnion = (beaconState.owner).GetOrElse(Team.None) == myTeam ? Union.Union : Union.Enemy;
                }
                else
                {
                    ownerUnion = Union.Neutral;
                }
                
                Union invaderUnion = Union.Neutral;
                // Capturing is true only while an invader is set; with none, the invader side
                // stays Neutral.
                bool capturing = beaconState.invader.TryGet(out var invaderTeam);
                if (capturing)
                {
                    invaderUnion = invaderTeam == myTeam ? Union.Union : Union.Enemy;
                }
                
                if (!_uiEntities.Contains(beaconId))
                {
                    _uiEntities.Add(beaconId);
                }

                // A meta entity without a position puts the marker at the world origin; world x
                // and z become the 2D position.
                var position = metaEntity.hasPosition? metaEntity.position.value : Vector3.zero;
                string beaconName = Contexts.server.GetEntityWithBeacon(beaconId).name.name;
                Screen.TryCreateAndSetOwnerBeacon(
                    beaconName 
                    , beaconId
                    , ownerUnion
                    , new Vector2(position.x, position.z)
                    );
                
                Screen.SetCaptureProgress(beaconId, progress, progressUnion);
                Screen.ChangeActiveCaptureProgress(beaconId, capturing, invaderUnion);
            }

            foreach (uint uiEntity in _uiEntities)
            {
                if (!_cachedHashSet.Contains(uiEntity))
                {
                    _removedItems.Add(uiEntity);
                }
            }

            // Removal is a separate pass because _uiEntities can't be modified while the previous
            // loop enumerates it.
            foreach (uint removedItem in _removedItems)
            {
                Screen.RemoveBeacon(removedItem);
                _uiEntities.Remove(removedItem);
            }
        }
    }
}
