/*
 * Lets callers ask whether a weapon is equipped without receiving the holder id.
 */
using Talvitec.Jas.Meta.Model.Weapons;

namespace Talvitec.Jas.Meta.Model.Extensions
{
    public static class WeaponExtensions
    {
        public static bool IsEquipped(this Weapon weapon)
        {
            return weapon.IsEquipped(out _);
        }
    }
}
