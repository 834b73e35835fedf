/*
 * Receives spawn-damage-zone messages on the server and copies every request they carry into the
 * shared DamageZoneRequestsAggregator. The forwarding system later picks them up from there. The
 * sending player and peer are not used.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.Core.Commons;
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class ServerDamageZoneAggregateRequestsSystem : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, SpawnDamageZoneRPC>
    {
        private readonly DamageZoneRequestsAggregator _damageZoneRequestsAggregator;

        public ServerDamageZoneAggregateRequestsSystem(Contexts contexts,
            DamageZoneRequestsAggregator damageZoneRequestsAggregator) : base(contexts)
        {
            _damageZoneRequestsAggregator = damageZoneRequestsAggregator;
        }

        protected override void Handle(PlayerId playerId, INetworkPeer peer, SpawnDamageZoneRPC message)
        {
            foreach (var request in message.SpawnRequests)
            {
                // Each request is cloned, so the aggregator holds its own instances rather than
                // the ones inside the received message.
                _damageZoneRequestsAggregator.AddRequest(request.Clone());
            }
        }
    }
}
