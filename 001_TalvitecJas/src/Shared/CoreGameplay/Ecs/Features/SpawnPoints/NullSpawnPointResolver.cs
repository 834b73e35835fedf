/*
 * Resolves every request to the same zero position and zero direction, whatever the actor or
 * beacon id, and exposes one shared instance.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints
{
    public sealed class NullSpawnPointResolver : ISpawnPointResolver
    {
        public static readonly NullSpawnPointResolver Instance = new NullSpawnPointResolver();

        private NullSpawnPointResolver()
        {
        }

        public ResolvedSpawnPoint GetSpawnPosition(SrvActor srvActor, int beaconId)
        {
            return new ResolvedSpawnPoint(Vector3.zero, Vector3.zero);
        }
    }
}
