/*
 * At spawn, copies the grant-beacon-points component from the meta entity onto the spawned server
 * entity, where the trigger system's collector can match it. Meta entities without that component
 * leave the spawned entity untouched.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent
{
    public class GrantBeaconPointsToTeamGlobalEventEnrichSystem : ISpawnEnrichSystem
    {
        public void EnrichEntity(Contexts contexts, MetaEntity meta, ServerEntity entity)
        {
            if (!meta.hasGrantBeaconPointsToTeamGlobalEvent)
            {
                return;
            }

            meta.grantBeaconPointsToTeamGlobalEvent.CopyTo(entity);
        }
    }
}
