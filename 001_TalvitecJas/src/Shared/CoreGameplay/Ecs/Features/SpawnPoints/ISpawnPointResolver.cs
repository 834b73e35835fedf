/*
 * Resolves a spawn position for a server actor at a given beacon id.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints {
    public interface ISpawnPointResolver {
        ResolvedSpawnPoint GetSpawnPosition(SrvActor srvActor, int beaconId);
    }
}
