/*
 * Sends batched damage-zone spawn requests from the server to every connected actor in the room.
 * Requests pile up in the shared aggregator. While any are pending, a counter drops each frame,
 * and when it reaches zero the whole batch goes out as one reliable SpawnDamageZoneRPC. Afterwards
 * the aggregator, the actor list and the counter are reset, whether or not sending succeeded.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class ServerDamageZoneForwardRequestsSystem : IExecuteSystem
    {
        /// <summary>
        /// Number of frames to wait after requests appear before sending. A request arriving when
        /// the counter is 4 is sent on the fourth frame that finds requests waiting.
        /// </summary>
        private const int AggregationPeriod = 4;

        private readonly Contexts _contexts;
        private readonly DamageZoneRequestsAggregator _damageZoneRequestsAggregator;
        private readonly IGroup<ServerEntity> _roomActors;
        private readonly ISrvNetworkService _network;

        private readonly List<SrvActor> _reusableActors;
        private int _framesToSend;

        public ServerDamageZoneForwardRequestsSystem(Contexts contexts, ISrvNetworkService network,
            DamageZoneRequestsAggregator damageZoneRequestsAggregator)
        {
            _contexts = contexts;
            _network = network;
            _damageZoneRequestsAggregator = damageZoneRequestsAggregator;
            _roomActors = contexts.server.GetGroup(ServerMatcher.Actor);
            _reusableActors = new List<SrvActor>();
            _framesToSend = AggregationPeriod;
        }

        public void Execute()
        {
            if (!IsReadyToForward())
            {
                return;
            }

            try
            {
                CollectConnectedActors();
                ForwardRequests();
            }
            finally
            {
                _damageZoneRequestsAggregator.Clean();
                _reusableActors.Clear();
                _framesToSend = AggregationPeriod;
            }
        }

        private bool IsReadyToForward()
        {
            if (_damageZoneRequestsAggregator.RequestsCount == 0)
            {
                return false;
            }

            // Counts down only on frames with pending requests, so an idle server leaves the
            // counter where it was.
            _framesToSend--;
            return _framesToSend == 0;
        }

        private void ForwardRequests()
        {
            var message = SpawnDamageZoneRPC.Get();
            message.SpawnRequests ??= new List<SpawnDamageZoneRequest>();
            foreach (var request in _damageZoneRequestsAggregator.GetRequests())
            {
                message.SpawnRequests.Add(request);
            }

            _network.SendReliable(message, _reusableActors);
            message.Recycle();
        }

        private void CollectConnectedActors()
        {
            foreach (var serverEntity in _roomActors)
            {
                var actor = serverEntity.AsSrvActor(_contexts);
                // Only actors that currently have a network peer receive the batch, and that
                // includes the actor whose request started it.
                if (actor.TryGetPeer(out _))
                {
                    _reusableActors.Add(actor);
                }
            }
        }
    }
}
