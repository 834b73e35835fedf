/*
 * Confirms hits on one target from the reports of several observing actors. Each actor's reported
 * hit counts and damage are summed per actor, and a client frame already seen from that actor is
 * ignored. A confirmation happens only once enough actors have totals above the confirmed level.
 * The level then moves up to the smallest of those totals, and the increase is returned.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    public class ServerHitsAccumulator
    {
        /// <summary>
        /// Required number of reporting actors, indexed by online player count; any count past the
        /// last index uses the last entry.
        /// </summary>
        private static readonly int[] Quorum = { 1, 1, 1, 1, 2, 2, 3, 3, 3, 3, 3, 3, 4 };

        private readonly Dictionary<CcgActorId, BeholderEntry> _actors = new Dictionary<CcgActorId, BeholderEntry>();

        private int _confirmedHits;
        private int _confirmedDamage;

        public bool RegisterBeholder(
            CcgActorId actorId, int clientFrame,
            int hitsCount, int hitsDamage,
            int onlinePlayersCount,
            out int registeredHitsCount, out int registeredHitsDamage)
        {
            if (!_actors.TryGetValue(actorId, out var beholder))
            {
                beholder = new BeholderEntry();
                _actors.Add(actorId, beholder);
            }
            if (!beholder.SeenFrames.Add(clientFrame))
            {
                registeredHitsCount = 0;
                registeredHitsDamage = 0;
                return false;
            }

            beholder.hitsCount += hitsCount;
            beholder.hitsDamage += hitsDamage;

            // An actor whose total is not above the confirmed count adds nothing new and cannot
            // trigger a confirmation.
            if (beholder.hitsCount <= _confirmedHits)
            {
                registeredHitsCount = 0;
                registeredHitsDamage = 0;
                return false;
            }

            var minHitsCount = int.MaxValue;
            var minHitsDamage = int.MaxValue;
            var beholdersCount = 0;

            foreach (var (_, entry) in _actors)
            {
                var hc = entry.hitsCount;
                var hd = entry.hitsDamage;
                if (hc > _confirmedHits)
                {
                    minHitsCount = Math.Min(minHitsCount, hc);
                    minHitsDamage = Math.Min(minHitsDamage, hd);
                    beholdersCount++;
                }
            }

            var quorumIndex = Math.Min(onlinePlayersCount, Quorum.Length - 1);
            if (beholdersCount == 0 || beholdersCount < Quorum[quorumIndex])
            {
                registeredHitsCount = 0;
                registeredHitsDamage = 0;
                return false;
            }

            // Example: 2 hits and 20 damage confirmed, 5 online players so the quorum is 2, and
            // actors at 5 hits/50 damage and 4 hits/40 damage. This returns 2 hits and 20 damage
            // and raises the confirmed level to 4 and 40. Minimum damage is taken separately from
            // minimum hits.
            registeredHitsCount = minHitsCount - _confirmedHits;
            registeredHitsDamage = minHitsDamage - _confirmedDamage;

            _confirmedHits = minHitsCount;
            _confirmedDamage = minHitsDamage;
            return true;
        }

        private class BeholderEntry
        {
            public readonly HashSet<int> SeenFrames = new HashSet<int>();
            public int hitsCount;
            public int hitsDamage;
        }
    }
}
