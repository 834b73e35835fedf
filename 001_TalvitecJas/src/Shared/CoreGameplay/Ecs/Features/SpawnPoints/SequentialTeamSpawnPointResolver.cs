/*
 * Picks a spawn point for an actor by cycling through the points whose beacon id matches the
 * request. For the team base id 0, only points tagged with the actor's team are candidates. A
 * separate rotation counter is kept for each pair of team and beacon id. The candidate list is
 * rebuilt from the server group on every call, while the counters persist in this instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints
{
    public class SequentialTeamSpawnPointResolver : ISpawnPointResolver
    {
        /// <summary>
        /// Maps each (team, beacon id) pair to the next index, already reduced modulo the candidate
        /// count seen on the previous call.
        /// </summary>
        private readonly Dictionary<Tuple<Team, int>, int> _spawnCounter = new Dictionary<Tuple<Team, int>, int>();

        public ResolvedSpawnPoint GetSpawnPosition(SrvActor srvActor, int beaconId)
        {
            var context = srvActor.Contexts;
            var spawnPoints = GetSpawnPoints(context, srvActor.Entity.team.value, beaconId);
            var spawnEntity = SelectSpawnPointFromList(srvActor, beaconId, spawnPoints);

            return new ResolvedSpawnPoint(spawnEntity.position.value, spawnEntity.direction.value);
        }

        private static IReadOnlyList<ServerEntity> GetSpawnPoints(Contexts contexts, Team team, int beaconId)
        {
            var spawnPoints =
                contexts.server
                    .GetGroup(ServerMatcher.SpawnPoint)
                    .AsEnumerable()
                    .Where(it => it.spawnPoint.value == beaconId)
                ;
            // Beacon id 0 is the team base id, so only points carrying the actor's team qualify.
            // Points for other beacon ids are shared by every team.
            if (beaconId == 0)
            {
                spawnPoints = spawnPoints.Where(it => it.hasTeam && it.team.value == team);
            }

            return spawnPoints.ToList();
        }
        
        private ServerEntity SelectSpawnPointFromList(SrvActor srvActor, int beaconId, IReadOnlyList<ServerEntity> spawnPoints)
        {
            var key = new Tuple<Team, int>(srvActor.Entity.team.value, beaconId);
            _spawnCounter.TryAdd(key, 0);
            // The modulo is taken again in case the candidate list shrank since the last call. For
            // example, a stored 3 with 2 points gives index 1 and then stores (3 + 1) % 2 = 0.
            var spawnIndex = _spawnCounter[key] % spawnPoints.Count;
            _spawnCounter[key] = (_spawnCounter[key] + 1) % spawnPoints.Count;

            return spawnPoints[spawnIndex];
        }
    }
}
