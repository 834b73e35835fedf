/*
 * During battle state, holds a majority vote over the (zone, target) pairs that each
 * client-context entity with a zone beholder reports in populatedZones. Votes per pair are tallied
 * in _votesCount. Each pair reaching the threshold adds its target to the zone entity's
 * ZonePopulated set. For group zones, it also adds the group's parent id to ZoneOwners. The tally
 * is cleared in finally, so an exception mid-frame never carries counts into the next Execute.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones
{
    /// <summary>
    /// Server system to collect info from players beholder components.
    /// This is client-server based approach.
    /// Server is waits for client messages and only then responds.
    /// </summary>
    public class ServerZoneVotingSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _beholders;
        private readonly Dictionary<DamageZoneBeholderUnit, uint> _votesCount = new Dictionary<DamageZoneBeholderUnit, uint>();

        public ServerZoneVotingSystem(Contexts contexts) {
            _contexts = contexts;
            _beholders = _contexts.client.GetGroup(ClientMatcher.ZoneBeholder);
        }

        public void Execute() {
            if (!_contexts.IsBattleState()) return;

            // Half the beholder count, rounded by Mathf.RoundToInt, which rounds .5 to the even
            // integer: 3 beholders give 1.5 → 2, 5 give 2.5 → 2, 1 gives 0.5 → 0. With one
            // beholder every reported pair passes.
            var requiredForSendVotes = Mathf.RoundToInt(_beholders.count * 0.5f);

            try {
                foreach (var beholder in _beholders) {
                    var beholderComponent = beholder.zoneBeholder;
                    foreach (var zoneEntry in beholderComponent.populatedZones) {
                        // A pair counts once per beholder, since each beholder's populatedZones
                        // holds each pair at most once.
                        if (!_votesCount.TryGetValue(zoneEntry, out var count)) {
                            _votesCount.Add(zoneEntry, 1);
                        }
                        else {
                            _votesCount[zoneEntry] = count + 1;
                        }
                    }
                }

                foreach (var (zoneEntry, count) in _votesCount) {
                    // Pairs below the threshold are dropped; e.g. with 4 beholders the threshold
                    // is 2, so a pair reported by only one beholder is ignored.
                    if (count < requiredForSendVotes) continue;
                    var zoneInstanceId = zoneEntry.ZoneId;
                    var zoneEntity = FindZoneEntity(zoneInstanceId);
                    if (zoneEntity == null) continue;

                    // Several winning pairs for the same zone each add their target, so the set
                    // collects every voted target of that zone.
                    zoneEntity
                        .GetOrAdd<ZonePopulatedComponent>(static comp => comp.population.Clear())
                        .population
                        .Add(zoneEntry.TargetId);

                    // Specific zones have no group parent, and GroupZoneParentId would throw for
                    // them; only group zones record owners.
                    if (zoneInstanceId.IsSpecificZone) continue;

                    zoneEntity
                        .GetOrAdd<ZoneOwnersComponent>(static comp => comp.ids.Clear())
                        .ids
                        .Add(zoneInstanceId.GroupZoneParentId);
                }
            }
            finally {
                _votesCount.Clear();
            }
        }

        /// <summary>
        /// Specific zones resolve by entity identity, group zones by their DamageZoneGroup index. A
        /// null result means the zone entity is gone, and the caller skips the pair.
        /// </summary>
        private ServerEntity FindZoneEntity(ZoneInstanceId zoneInstanceId) {
            return zoneInstanceId.IsSpecificZone
                ? _contexts.server.GetEntityWithEntityIdentity(zoneInstanceId.SpecificZoneId)
                : _contexts.server.GetEntityWithDamageZoneGroup(zoneInstanceId.GroupId);
        }
    }
}
