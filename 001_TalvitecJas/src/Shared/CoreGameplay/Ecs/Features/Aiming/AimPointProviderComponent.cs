/*
 * Attaches to a client entity the IAimPointProvider that aiming code queries for aim points by
 * index.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    [Client]
    public class AimPointProviderComponent : IComponent
    {
        public IAimPointProvider provider;
    }
}
