/*
 * Hands out server spawn points in round-robin order, ignoring team and beacon id. It snapshots
 * the spawn point group on first use and keeps the rotation counter across calls.
 */
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints
{
    public sealed class SequentialSpawnPointResolver : ISpawnPointResolver
    {
        private ServerEntity[] _spawnPoints;
        private int _lastSpawnPoint;

        public ResolvedSpawnPoint GetSpawnPosition(SrvActor srvActor, int beaconId)
        {
            InitSpawnPoints(srvActor.Contexts);
            // The counter is incremented before indexing. With three points, calls pick indices 1,
            // 2, 0, 1 and so on.
            _lastSpawnPoint++;
            
            var index = _lastSpawnPoint % _spawnPoints.Length;
            var spawnEntity = _spawnPoints[index];

            return new ResolvedSpawnPoint(spawnEntity.position.value, spawnEntity.direction.value);
        }

        private void InitSpawnPoints(Contexts contexts)
        {
            if (_spawnPoints != null)
            {
                return;
            }

            // The array is filled only once, so spawn points created after the first call are not
            // in the rotation.
            _spawnPoints = contexts.server.GetGroup(ServerMatcher.SpawnPoint).AsEnumerable().ToArray();
        }
    }
}
