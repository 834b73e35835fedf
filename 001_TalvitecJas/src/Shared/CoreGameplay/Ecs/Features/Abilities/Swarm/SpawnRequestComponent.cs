/*
 * Server-side Entitas component that carries a delay, plus the world position and direction used
 * for a spawn.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    [Server]
    public class SpawnRequestComponent : IComponent
    {
        public float delay;
        public Vector3 position;
        public Vector3 direction;
    }
}
