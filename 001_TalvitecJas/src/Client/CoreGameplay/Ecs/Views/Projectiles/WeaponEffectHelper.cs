
/*
 * Lists the weapon effect kinds in projectile, muzzle, hit order.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles
{
    public static class WeaponEffectHelper
    {
        public static readonly WeaponEffect[] All = {WeaponEffect.Projectile, WeaponEffect.Muzzle, WeaponEffect.Hit};
    }
}
