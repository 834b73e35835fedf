/*
 * Client-side system that turns replicated server beacon states into client beacon entities
 * carrying flags relative to the local player. Initialize maps each scene beacon view's id to its
 * definition. Each Execute then reads the local player's team and decides, per beacon, whether
 * that team owns it, whether another team owns it, and whether invaders are present. It writes the
 * position and those flags onto a client entity keyed by the beacon's replication id, creating
 * that entity if needed. TearDown drops the map, which turns Execute into a no-op.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Features.Beacons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Extensions;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons
{
    public class BeaconsClientResolveUnderContestSystem : IExecuteSystem, IInitializeSystem, ITearDownSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _beacons;
        /// <summary>
        /// This is read once in the constructor, so the client's local player must already be set
        /// when the system is built.
        /// </summary>
        private readonly CcgActorId _localPlayerId;

        private Dictionary<uint, BeaconUnityDefinition> _beaconUnityDefinitions;
        private bool _initialized;

        /// <summary>
        /// Reused hit buffer for the overlap query; at most 10 colliders per beacon are examined
        /// and any further hits are ignored.
        /// </summary>
        private readonly Collider[] _colliders = new Collider[10];

        public BeaconsClientResolveUnderContestSystem(Contexts contexts)
        {
            _contexts = contexts;
            _beacons = contexts.server.GetGroup(ServerMatcher.BeaconState);
            _localPlayerId = _contexts.client.localPlayer.Id;
        }

        public void Initialize()
        {
            _beaconUnityDefinitions = new Dictionary<uint, BeaconUnityDefinition>();

            var beacons = Object.FindObjectsOfType<BeaconUnityView>();
            foreach (var beaconView in beacons)
            {
                var definition = beaconView.GetComponent<BeaconUnityDefinition>();
                // Two views with the same beacon id make Add throw.
                _beaconUnityDefinitions.Add(beaconView.beaconId, definition);
            }
        }

        public void Execute()
        {
            if (_beaconUnityDefinitions == null)
            {
                return;
            }

            var localPlayerEntity = _contexts.server.GetEntityWithActor(_localPlayerId);
            // Without a local player entity that has a team, no flags can be derived and nothing
            // is updated this frame.
            if (localPlayerEntity == null || !localPlayerEntity.hasTeam)
            {
                return;
            }

            var playerTeam = localPlayerEntity.team.value;

            foreach (var beacon in _beacons)
            {
                var isPlayerTeamsBeacon = false;
                var isUnderContest = false;

                var beaconState = beacon.beaconState;
                if (beaconState.owner.TryGet(out var ownerTeam))
                {
                    // An unowned beacon is neither the player's nor contested; only ownership by
                    // another team counts as contest.
                    isPlayerTeamsBeacon = ownerTeam == playerTeam;
                    isUnderContest = !isPlayerTeamsBeacon;
                }

                var beaconId = beacon.beacon.id;
                // Every replicated beacon needs a scene view with the same id, otherwise the
                // indexer throws KeyNotFoundException.
                var beaconUnityDefinition = _beaconUnityDefinitions[beaconId];

                // Any invader team the server reports counts, whichever team it is; the physics
                // check runs only when the server reports none.
                var hasInvaders = beaconState.invader.TryGet(out _) || HasEnemiesAround(playerTeam, beaconUnityDefinition);

                var clientBeacon = _contexts.client.GetEntityWithReplicationId(beacon.replicationId.Value);
                if (clientBeacon == null)
                {
                    clientBeacon = _contexts.client.CreateEntity();
                    clientBeacon.AddEntityIdentity(beacon.entityIdentity.value);
                    clientBeacon.AddReplicationId(beacon.replicationId.Value);
                }

                clientBeacon.ReplacePosition(beaconUnityDefinition.transform.position);
                clientBeacon.ReplaceBeaconClientState(isPlayerTeamsBeacon, isUnderContest, hasInvaders);
            }
        }

        public void TearDown()
        {
            _beaconUnityDefinitions?.Clear();
            _beaconUnityDefinitions = null;
        }

        private bool HasEnemiesAround(Team playerTeam, BeaconUnityDefinition beaconDefinition)
        {
            // Finds colliders within the definition's radius around its position, restricted by
            // the layer mask passed here.
            var hit = UnityEngine.Physics.OverlapSphereNonAlloc(beaconDefinition.transform.position, beaconDefinition.radius, _colliders, 384);
            if (hit == 0)
            {
                return false;
            }

            for (var i = 0; i < hit; i++)
            {
                if (_colliders[i] == null || _colliders[i].gameObject == null)
                {
                    continue;
                }

                var viewController = _colliders[i].gameObject.GetComponentInParent<IViewController>();
                var characterEntity = viewController?.Entity;
                // Colliders with no view controller entity, with no owner, or belonging to a dead
                // character are skipped.
                if (characterEntity == null || !characterEntity.hasOwnerId || viewController.Entity.hasDead)
                {
                    continue;
                }

                var viewOwner = _contexts.server.GetEntityWithActor(viewController.Entity.ownerId.Value);
                // Owners without a team, or on the player's team, don't count; the first enemy
                // found ends the search.
                if (viewOwner == null || !viewOwner.hasTeam || viewOwner.team.value == playerTeam)
                {
                    continue;
                }

                return true;
            }

            return false;
        }
    }
}
