/*
 * Handles the SetDeathZoneStateRpc message on the server by setting the active-death-zone flag on
 * every server entity that references the named zone. The zone id is first looked up among meta
 * entities through the DeathZone index. Each matching meta entity's metaId then finds the server
 * entities that DeathZoneServerSpawnSystem created for it, and each of those entities takes
 * message.IsActive.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone
{
    public class DeathZoneCommandServerSystem : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, SetDeathZoneStateRpc>
    {
        private readonly Contexts _contexts;

        public DeathZoneCommandServerSystem(Contexts contexts) : base(contexts)
        {
            _contexts = contexts;
        }

        protected override void Handle(PlayerId playerId, INetworkPeer peer, SetDeathZoneStateRpc message)
        {
            var deathZones = _contexts.meta.GetEntitiesWithDeathZone(message.ZoneId);
            if (deathZones.Count == 0)
            {
                Log.Error("Failed to find death zone with id " + message.ZoneId);
                return;
            }

            foreach (var deathZone in deathZones)
            {
                // A zone with no server entities is logged and skipped, and other meta entities
                // sharing the same id are still updated.
                var deathZoneRefEntities = _contexts.server.GetEntitiesWithMetaRef(deathZone.metaId.value);
                if (deathZoneRefEntities.Count == 0)
                {
                    Log.Error("No server entities for death zone " + message.ZoneId);
                    continue;
                }
            
                foreach (var deathZoneRef in deathZoneRefEntities)
                {
                    deathZoneRef.isActiveDeathZone = message.IsActive;
                }
            }
        }
    }
}
