/*
 * Server-side wiring for the boss global event. It registers the boss-defeat announcer among the
 * pipeline's on-death systems and hands it the network service it sends through.
 */
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.BossEventsGlobalEvent
{
    public static class BossGlobalEventServerModule
    {
        public static void Init(Contexts contexts, ServerGamePipeline pipeline, ISrvNetworkService network)
        {
            pipeline.AddOnDeadSystem(new KillBossGlobalEventServerSystem(contexts, network));
        }
    }
}
