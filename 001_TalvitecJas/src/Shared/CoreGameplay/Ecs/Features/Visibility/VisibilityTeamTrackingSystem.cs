/*
 * Maintains the VisibleTeam flag on client entities. An entity gets the flag when it is seen by a
 * tracker whose owner is teamless or on the same team as the player actor given at construction. A
 * tracker of that kind that is also a visibility member is flagged too. Each frame starts with the
 * set of currently flagged entities, removes every entity confirmed again, and clears the flag on
 * the rest. Trackers with VisibilityDisableTeamTracking are ignored.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Exceptions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    public class VisibilityTeamTrackingSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly CcgActorId _playerActorId;
        private readonly IGroup<ClientEntity> _visibleTeamEntities;
        private readonly IGroup<ClientEntity> _visibilityTrackers;

        private readonly Dictionary<CcgEntityId, ClientEntity> _notVisibleEntities =
            new Dictionary<CcgEntityId, ClientEntity>();

        public VisibilityTeamTrackingSystem(Contexts contexts, CcgActorId playerActorId)
        {
            _contexts = contexts;
            _playerActorId = playerActorId;
            _visibleTeamEntities = contexts.client.GetGroup(ClientMatcher.VisibleTeam);
            _visibilityTrackers = contexts.client.GetGroup(ClientMatcher.AllOf(
                    ClientMatcher.VisibilityTracker,
                    ClientMatcher.OwnerId)
                .NoneOf(
                    ClientMatcher.VisibilityDisableTeamTracking));
        }

        public void Execute()
        {
            // Until the player's server entity exists, the pass does nothing and all flags stay as
            // they are.
            var playerEntity = _contexts.server.GetEntityWithActor(_playerActorId);
            if (playerEntity == null)
            {
                return;
            }

            // Every flagged entity needs an entity identity, and identities must be unique, or Add
            // throws here.
            _notVisibleEntities.Clear();
            foreach (var visibleEntity in _visibleTeamEntities)
            {
                _notVisibleEntities.Add(visibleEntity.entityIdentity.value, visibleEntity);
            }

            // A player with no team counts as Team.None. In that case, only trackers whose owners
            // have no team or are in Team.None pass the check below.
            var team = playerEntity.hasTeam ? playerEntity.team.value : Team.None;
            foreach (var visibilityTrackerEntity in _visibilityTrackers)
            {
                var ownerId = visibilityTrackerEntity.ownerId.Value;
                var ownerEntity = _contexts.server.GetEntityWithActor(ownerId);
                if (ownerEntity == null)
                {
                    // Throws, which ends the pass before the clearing loop runs.
                    throw new JasException($"{this}. Not found actor: {ownerId}");
                }

                if (ownerEntity.hasTeam && ownerEntity.team.value != team)
                {
                    continue;
                }

                // A friendly tracker that is also a visibility member always counts as visible to
                // its team.
                if (visibilityTrackerEntity is { hasEntityIdentity: true, hasVisibilityMember: true })
                {
                    _notVisibleEntities.Remove(visibilityTrackerEntity.entityIdentity.value);
                    visibilityTrackerEntity.isVisibleTeam = true;
                }

                // Each entity in the tracker's last processed batch gets the flag. Ids with no
                // client entity are skipped.
                foreach (var (visibilityEntityId, _) in visibilityTrackerEntity.visibilityTracker.visibleEntities)
                {
                    var visibleEntity = _contexts.client.GetEntityWithEntityIdentity(visibilityEntityId);
                    if (visibleEntity != null)
                    {
                        visibleEntity.isVisibleTeam = true;
                        _notVisibleEntities.Remove(visibilityEntityId);
                    }
                }
            }

            // What remains was flagged before and confirmed by no tracker this frame. For example,
            // if A and B were flagged and only A is seen now, B is cleared.
            foreach (var notVisibleEntity in _notVisibleEntities.Values)
            {
                notVisibleEntity.isVisibleTeam = false;
            }
        }
    }
}
