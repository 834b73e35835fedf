/*
 * Registers the server transport mode systems in the game pipeline: the spawn-time creation of
 * abilities from meta data, and the three ability systems for activation, deactivation and client
 * stop requests.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public static class ServerTransportModeAbilityGameModule
    {
        public static void Init(Contexts contexts, IEntityIdentityFactory idFactory, ServerGamePipeline pipeline)
        {
            // The init system runs as a spawn system, so abilities are built when their parent
            // root is spawned.
            pipeline.AddSpawnSystem(new ServerTransportModeInitAbilitySystem(contexts, idFactory));
            pipeline.AddServiceAbilitySystem(new ServerTransportModeAbilityOnActivateSystem(contexts));
            pipeline.AddServiceAbilitySystem(new ServerTransportModeAbilityOnDeactivateSystem(contexts));
            pipeline.AddServiceAbilitySystem(new ServerTransportModeAbilityCustomDeactivateSystem(contexts));
        }
    }
}
