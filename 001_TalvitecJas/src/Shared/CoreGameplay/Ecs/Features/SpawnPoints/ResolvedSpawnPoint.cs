/*
 * Immutable pair of a world position and a facing direction that spawn point resolvers return for
 * an actor to spawn at.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints
{
    public struct ResolvedSpawnPoint
    {
        public readonly Vector3 Position;
        public readonly Vector3 Direction;

        public ResolvedSpawnPoint(Vector3 position, Vector3 direction)
        {
            Position = position;
            Direction = direction;
        }
    }
}
