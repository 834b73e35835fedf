/*
 * Server wiring for the grant-beacon-points event. The enrich system is added as a spawn system to
 * carry the meta component onto spawned entities, and the trigger system as an on-death system to
 * award the points.
 */
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent
{
    public static class GrantBeaconPointsToTeamGlobalEventServerModule
    {
        public static void Init(Contexts contexts, ServerGamePipeline pipeline)
        {
            pipeline.AddSpawnSystem(new GrantBeaconPointsToTeamGlobalEventEnrichSystem());
            pipeline.AddOnDeadSystem(new GrantBeaconPointsToTeamGlobalEventTriggerSystem(contexts));
        }
    }
}
