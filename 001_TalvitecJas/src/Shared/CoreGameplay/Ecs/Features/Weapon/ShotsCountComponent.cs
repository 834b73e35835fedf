/*
 * Shots fired so far; each shot increments it, and IsShooting compares it with
 * WeaponMaxShotsCount.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client]
    [Server]
    public class ShotsCountComponent : UintRIComponentBase<ShotsCountComponent>
    {
    }
}
