/*
 * Wires the server damage-zone feature into the game pipeline, with weapon-spawn enrichment added
 * as a spawn system. A single DamageZoneRequestsAggregator is shared by the system that receives
 * client spawn requests and the one that forwards them in batches, so both must be given this same
 * instance.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public static class ServerDamageZoneGameModule
    {
        public static void Init(Contexts contexts, ServerGamePipeline pipeline, ISrvNetworkService network,
            DamageGroupIdManager damageGroupIdManager)
        {
            var damageZoneRequestsAggregator = new DamageZoneRequestsAggregator();
            pipeline.AddSpawnSystem(new ServerDamageZoneEnrichWeaponOnSpawnSystem(contexts, damageGroupIdManager));
            pipeline.AddExecuteSystem(new ServerDamageZoneAggregateRequestsSystem(contexts, damageZoneRequestsAggregator));
            pipeline.AddExecuteSystem(new ServerDamageZoneForwardRequestsSystem(contexts, network, damageZoneRequestsAggregator));
        }
    }
}
