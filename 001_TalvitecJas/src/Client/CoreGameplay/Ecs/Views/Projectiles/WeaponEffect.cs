/*
 * Names the three weapon effect kinds: projectile, muzzle and hit.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles
{
    public enum WeaponEffect
    {
        Projectile,
        Muzzle,
        Hit
    }
}
