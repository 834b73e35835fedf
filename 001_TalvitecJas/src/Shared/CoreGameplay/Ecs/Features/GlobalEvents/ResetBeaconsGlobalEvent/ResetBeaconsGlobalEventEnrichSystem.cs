/*
 * At spawn, sets the reset-beacons flag on the server entity when its meta entity carries it, so
 * the server system's collector can match the entity later.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent
{
    public class ResetBeaconsGlobalEventEnrichSystem : ISpawnEnrichSystem
    {
        public void EnrichEntity(Contexts contexts, MetaEntity meta, ServerEntity entity)
        {
            if (!meta.isResetBeaconsGlobalEvent)
            {
                return;
            }

            entity.isResetBeaconsGlobalEvent = true;
        }
    }
}
