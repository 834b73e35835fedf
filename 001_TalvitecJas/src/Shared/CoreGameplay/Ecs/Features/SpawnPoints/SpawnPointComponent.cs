/*
 * Server and meta component holding a spawn point's beacon id, where 0 marks a team base spawn
 * point.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints
{
    [Meta]
    [Server]
    public class SpawnPointComponent : UintRIComponentBase<SpawnPointComponent>
    {
        public const int TeamBaseBeaconId = 0;

        public bool IsTeamBase => value == TeamBaseBeaconId;
    }
}
