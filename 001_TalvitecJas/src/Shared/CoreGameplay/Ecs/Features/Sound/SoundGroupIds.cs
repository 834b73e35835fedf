/*
 * Sound group ids with fixed values for weapon shooting and weapon reloading.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound
{
    public enum SoundGroupIds
    {
        WeaponShoot = 0,
        WeaponReload = 1
    }
}
