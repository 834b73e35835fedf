/*
 * Each frame, looks up the local player's client entity and scans its zone beholder counts. Every
 * specific zone with a nonzero count whose id no longer resolves in the server context is gathered
 * into _lostZones. All of that zone's entries are cleared afterwards. The two passes are needed
 * because ClearZone removes keys from zonePopulation, which would break the first loop's
 * enumeration.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones
{
    /// <summary>
    /// Removes zone ids where its entity could not be found.
    /// </summary>
    public class ClientCleanLostZonesSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly AutoResetCollection<List<CcgEntityId>, CcgEntityId> _lostZones;

        public ClientCleanLostZonesSystem(Contexts contexts) {
            _contexts = contexts;
            _lostZones = new AutoResetCollection<List<CcgEntityId>, CcgEntityId>(new List<CcgEntityId>(), (list, item) => list.Add(item), list => list.Clear());
        }

        public void Execute() {
            var localPlayerEntity = _contexts.client.GetEntityWithActor(_contexts.client.localPlayer.Id);
            // No local player entity yet, so there is nothing to clean this frame.
            if (localPlayerEntity == null) return;

            using (_lostZones) {
                var beholderComponent = localPlayerEntity.zoneBeholder;
                foreach ((var zoneId, var numberOfEntities) in beholderComponent.zonePopulation) {
                    if (numberOfEntities == 0) continue;

                    // Group zones are never checked here; only specific zones are looked up by
                    // entity identity.
                    if (!zoneId.IsSpecificZone || _contexts.server.GetEntityWithEntityIdentity(zoneId.SpecificZoneId) != null) continue;

                    _lostZones.Add(zoneId.SpecificZoneId);
                }

                foreach (var lostZoneId in _lostZones)
                {
                    beholderComponent.ClearZone(lostZoneId);   
                }
            }
        }
    }
}
