/*
 * Each frame, ages the local player's accumulated hits and drops the obsolete ones. A hit is
 * obsolete once it is at least obsoleteHitTime seconds old, or once its client frame is at or
 * before the last frame the server reports having seen. When no hits remain, the HitsAccumulator
 * component is removed. Nothing happens if the local actor has no client entity or no accumulator.
 */
using System.Collections.Generic;
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [UsedImplicitly]
    public class ClientRemoveObsoleteHitsSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly ITimeService _timeService;

        private readonly float _obsoleteHitTime;

        /// <summary>
        /// Keys are gathered here first because removing from the dictionary while it is being
        /// enumerated would throw.
        /// </summary>
        private readonly List<ClientHitKey> _obsoleteHits = new List<ClientHitKey>();

        public ClientRemoveObsoleteHitsSystem(Contexts contexts, ITimeService timeService, float obsoleteHitTime)
        {
            _contexts = contexts;
            _timeService = timeService;
            _obsoleteHitTime = obsoleteHitTime;
        }

        public void Execute()
        {
            CcgActorId localActorId = _contexts.client.localPlayer.Id;

            ClientEntity localActorEntity = _contexts.client.GetEntityWithActor(localActorId);
            if (localActorEntity == null)
            {
                return;
            }

            if (!localActorEntity.hasHitsAccumulator)
            {
                return;
            }

            ServerEntity localActorServerEntity = _contexts.server.GetEntityWithActor(localActorId);

            // Without a last-seen frame from the server, only the age rule can expire hits.
            Maybe<uint> lastSeenFrameOnServer = localActorServerEntity.hasShooterBeholderLastSeenFrame
                ? Maybe.Some(localActorServerEntity.shooterBeholderLastSeenFrame.value)
                : Maybe<uint>.None;

            Dictionary<ClientHitKey, HitsAccumulatorComponent.HitsHolder> hits = localActorEntity.hitsAccumulator.hits;
            List<ClientHitKey> obsoleteHits = _obsoleteHits;
            obsoleteHits.Clear();

            var deltaTime = _timeService.TimeSinceLastFrameSeconds;

            foreach (var pair in hits)
            {
                // Adding to pair.Value.time compiles only because HitsHolder is a reference type,
                // so the stored holder itself ages.
                pair.Value.time += deltaTime;

                if (IsObsoleteHit(pair.Key, pair.Value, lastSeenFrameOnServer))
                {
                    obsoleteHits.Add(pair.Key);
                }
            }

            if (obsoleteHits.Count == 0)
            {
                return;
            }

            foreach (ClientHitKey obsoleteHit in obsoleteHits)
            {
                hits.Remove(obsoleteHit);
            }

            if (hits.Count == 0)
            {
                localActorEntity.RemoveHitsAccumulator();
            }
        }

        private bool IsObsoleteHit(ClientHitKey hitKey, HitsAccumulatorComponent.HitsHolder hitHolder,
            Maybe<uint> lastSeenFrameOnServer)
        {
            if (hitHolder.time >= _obsoleteHitTime)
            {
                return true;
            }

            if (!lastSeenFrameOnServer.TryGet(out uint frameFromServer))
            {
                return false;
            }

            // Example: with server frame 120, a hit from client frame 118 or 120 is dropped, and
            // one from 121 waits until it ages out.
            return hitKey.ClientFrame <= frameFromServer;
        }
    }
}
