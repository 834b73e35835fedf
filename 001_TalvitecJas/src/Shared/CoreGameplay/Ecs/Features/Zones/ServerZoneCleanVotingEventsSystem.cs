/*
 * Strips ZonePopulated and ZoneOwners from every server entity that carries either, emptying each
 * set before removing its component. Removing both components drops the entity from the AnyOf
 * group mid-loop. For that reason iteration goes through IterateOver with the reusable
 * _tempForRemoveBuff instead of enumerating the group directly.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones
{
    /// <summary>
    /// Cleans voting components immediately to avoid additional delay for clear.
    /// Voting will be performed on the next frame.
    /// </summary>
    public class ServerZoneCleanVotingEventsSystem : IExecuteSystem
    {
        private readonly IGroup<ServerEntity> _votingEvents;
        private readonly List<ServerEntity> _tempForRemoveBuff;

        public ServerZoneCleanVotingEventsSystem(Contexts contexts) {
            _votingEvents = contexts.server.GetGroup(ServerMatcher.AnyOf(ServerMatcher.ZonePopulated, ServerMatcher.ZoneOwners));
            _tempForRemoveBuff = new List<ServerEntity>();
        }

        public void Execute() {
            foreach (var votingEvent in _votingEvents.IterateOver(_tempForRemoveBuff, true)) {
                RemoveZonePopulation(votingEvent);
                RemoveZoneOwners(votingEvent);
            }
        }

        private static void RemoveZonePopulation(ServerEntity entity) {
            if (!entity.hasZonePopulated) return;

            // Entitas pools removed component instances, so the set is emptied first to keep old
            // ids from reappearing when the component is next added.
            entity.zonePopulated.population.Clear();
            entity.RemoveZonePopulated();
        }

        private static void RemoveZoneOwners(ServerEntity entity) {
            if (!entity.hasZoneOwners) return;

            entity.zoneOwners.ids.Clear();
            entity.RemoveZoneOwners();
        }
    }
}
