/*
 * Registers the death zone server systems: the command handler and the spawn system run as execute
 * systems, and DeathZoneSystem joins the deal-damage stage.
 */
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone
{
    public static class DeathZoneServerModule
    {
        public static void Init(Contexts contexts, ServerGamePipeline pipeline)
        {
            pipeline.AddExecuteSystem(new DeathZoneCommandServerSystem(contexts));
            pipeline.AddExecuteSystem(new DeathZoneServerSpawnSystem(contexts));
            pipeline.AddDealDamageSystem(new DeathZoneSystem(contexts));
        }
    }
}
