/*
 * Boolean flag component, present on client and server, marking a weapon clip as reloading.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon
{
    [Client, Server]
    public class WeaponClipReloadingComponent : BoolRIComponentBase<WeaponClipReloadingComponent>
    {
    }
}
