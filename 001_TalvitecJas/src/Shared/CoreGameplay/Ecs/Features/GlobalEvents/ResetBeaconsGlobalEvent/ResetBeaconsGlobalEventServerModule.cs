/*
 * Server wiring for the reset-beacons event. The enrich system copies the flag at spawn, and the
 * server system reacts when a flagged entity dies.
 */
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent
{
    public static class ResetBeaconsGlobalEventServerModule
    {
        public static void Init(Contexts contexts, ServerGamePipeline pipeline)
        {
            pipeline.AddSpawnSystem(new ResetBeaconsGlobalEventEnrichSystem());
            pipeline.AddOnDeadSystem(new ResetBeaconsGlobalEventServerSystem(contexts));
        }
    }
}
