/*
 * Client and server float component, replicated through FloatRIComponentBase, holding the shooting
 * time points that WeaponShootingSpeedSystem maintains.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client,Server]
    public class WeaponShootingTimePointsComponent : FloatRIComponentBase<WeaponShootingTimePointsComponent>
    {
    }
}
