/*
 * Keeps beacon selection on a minimap screen consistent with which beacons the local player may
 * use. A click handler stores the clicked beacon id, and the next Execute applies it. Execute also
 * adds a default spawn marker with id 0 for the player's team and marks each beacon as available
 * or not. When the selected beacon becomes unavailable, it moves the selection back to id 0.
 */
using Entitas;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class MinimapSpawnPanelBeaconsProcessor : BaseMinimapEntityProcessor
    {
        private readonly IGroup<ServerEntity> _beacons;
        private readonly IMinimapManager _minimapManager;
        /// <summary>
        /// Last clicked beacon id and whether a click is pending; Execute consumes the click once
        /// and clears the flag at its end.
        /// </summary>
        private uint _beaconIdInput;
        private bool _existInput;

        public MinimapSpawnPanelBeaconsProcessor(Contexts contexts, GuiControllerMinimapScreen screen, IMinimapManager minimapManager)
            : base(contexts, screen)
        {
            _minimapManager = minimapManager;
            _beacons = contexts.server.GetGroup(ServerMatcher.BeaconState);
            // The handler only records the click; selection happens in Execute so it can be
            // checked against availability first.
            Subscriber.ListenEvent<GameEventSimpleArg<uint>>(screen.BeaconsController.OnClickBeacon, HandleClickBeacon);
        }

        void HandleClickBeacon(object sender, GameEventSimpleArg<uint> args)
        {
            _existInput = true;
            _beaconIdInput = args.Value;
        }

        public override void Execute()
        {
            // Returning here or at the team check leaves _existInput set, so a pending click
            // carries over to the next run.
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
            TryCreateDefaultSpawnPoint(myTeam);
            foreach (ServerEntity beacon in _beacons)
            {
                uint beaconId = beacon.beacon.id;
                bool available = IsBeaconAvailable(beaconId, beacon);
                // A click on an unavailable beacon is dropped; id 0 is excluded here and handled
                // after the loop.
                if (_existInput && _beaconIdInput > 0 && beaconId == _beaconIdInput && available)
                {
                    Screen.BeaconsController.Select(_beaconIdInput);
                }

                Screen.BeaconsController.SetAvailable(beaconId, available);
                // A selected beacon that becomes unavailable gives way to the default spawn point,
                // id 0.
                if (!available && Screen.BeaconsController.IsSelected(beaconId))
                {
                    Screen.BeaconsController.Select(0);
                }
            }

            // A click on the default spawn point selects it, since that marker has no entity in
            // the beacon group.
            if (_existInput && _beaconIdInput == 0)
            {
                Screen.BeaconsController.Select(0);
            }

            _existInput = false;
        }

        /// <summary>
        /// Id 0 is always available; any other beacon needs a client entity with the same identity
        /// that is an ally and not under contest, and returns false when no such entity exists.
        /// </summary>
        bool IsBeaconAvailable(uint beaconId, ServerEntity beacon)
        {
            if (beaconId == 0)
            {
                return true;
            }

            var mMetaEntity = Contexts.client.GetEntityWithEntityIdentity(beacon.entityIdentity.value);
            if (mMetaEntity == null)
            {
                return false;
            }

            var data = mMetaEntity.beaconClientState;
            return data.isAlly && !data.isUnderContest;
        }

        void TryCreateDefaultSpawnPoint(Team myTeam)
        {
            // Runs once per screen: after a marker with key 0 exists, later calls do nothing.
            if (!Screen.BeaconsController.Beacons.ContainsKey(0))
            {
                Transform spawnPoint;
                // Only teams A and B have a default spawn point; any other team throws.
                if (myTeam == Team.A)
                {
                    spawnPoint = _minimapManager.TeamADefaultSpawnPoint;
                }
                else if (myTeam == Team.B)
                {
                    spawnPoint = _minimapManager.TeamBDefaultSpawnPoint;
                }
                else throw new System.NotImplementedException($"{this}. Can't get spawnPoint for team: {myTeam}");

                var pos = spawnPoint.position;
                // World x and z become the marker position; it is labelled X, owned by the
                // player's side, given full capture progress, and selected as the starting choice.
                Screen.TryCreateAndSetOwnerBeacon("X" , 0, Union.Union, new Vector2(pos.x, pos.z));
                Screen.SetCaptureProgress(0, 1, Union.Union);
                Screen.BeaconsController.Select(0);
            }
        }
    }
}
