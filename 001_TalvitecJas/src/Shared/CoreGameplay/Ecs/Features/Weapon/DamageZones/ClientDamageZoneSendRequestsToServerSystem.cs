/*
 * Sends queued damage zone spawn requests to the server in batches. The countdown only moves on
 * frames when the aggregator holds at least one request. When it reaches zero, every queued
 * request is packed into one SpawnDamageZoneRPC and scheduled, the aggregator is cleaned, and the
 * countdown starts again.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class ClientDamageZoneSendRequestsToServerSystem : IExecuteSystem
    {
        /// <summary>
        /// Counts frames that have pending requests. For example, a request queued in frame 1 with
        /// no gaps leaves the counter at 3, 2, 1 and 0, so the batch is sent in frame 4.
        /// </summary>
        private const int AggregationPeriod = 4;
        private readonly Contexts _contexts;
        private readonly DamageZoneRequestsAggregator _damageZoneRequestsAggregator;
        private int _framesToSend;

        public ClientDamageZoneSendRequestsToServerSystem(Contexts contexts,
                                                          DamageZoneRequestsAggregator damageZoneRequestsAggregator)
        {
            _contexts = contexts;
            _damageZoneRequestsAggregator = damageZoneRequestsAggregator;
            _framesToSend = AggregationPeriod;
        }

        public void Execute()
        {
            if (_damageZoneRequestsAggregator.RequestsCount == 0)
                return;

            // On frames with an empty queue the counter pauses instead of resetting. A partly used
            // countdown therefore carries over to the next request.
            _framesToSend--;
            if (_framesToSend != 0)
                return;

            SendRequests();
            // Cleaning comes after SendRequests has copied the requests into the RPC. Cleaning
            // first would send an empty batch, and not cleaning would send the same requests
            // again.
            _damageZoneRequestsAggregator.Clean();
            _framesToSend = AggregationPeriod;
        }

        private void SendRequests()
        {
            SpawnDamageZoneRPC rpc = SpawnDamageZoneRPC.Get();
            // The RPC returned by Get may have no list yet, so one is created before requests are
            // added.
            if (rpc.SpawnRequests == null)
                rpc.SpawnRequests = new List<SpawnDamageZoneRequest>();
            foreach (SpawnDamageZoneRequest request in _damageZoneRequestsAggregator.GetRequests())
            {
                rpc.SpawnRequests.Add(request);
            }

            Rpc.Rpc.ScheduleRpcCall(_contexts, rpc);
        }
    }
}
