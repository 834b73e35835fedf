/*
 * Client-only component holding a weapon's mount device view controller, which may be null.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client]
    public class WeaponMountDeviceComponent : IComponent
    {
        public Ecs.Views.IMountDeviceViewController mountDeviceViewController;
    }
}
