/*
 * Client-only components: a GameObject to follow, and a direction that orients spawned particle
 * effects.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles
{
    [Client]
    public sealed class FollowingComponent : IComponent
    {
        public GameObject followingObject;
    }

    [Client]
    public sealed class ForwardComponent : IComponent
    {
        public Vector3 forward;
    }
}
