/*
 * Upgrade token categories for characters or weapons, numbered from 1.
 */
namespace Talvitec.Jas.Meta.Model.Shops
{
    public enum UpgradeTokenCategory
    {
        Character = 1,
        Weapon = 2
    }
}
