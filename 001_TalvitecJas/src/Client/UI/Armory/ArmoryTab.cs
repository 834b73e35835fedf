/*
 * Armory tabs: characters, then light, medium and heavy weapons.
 */
namespace Talvitec.Jas.Client.UI.Armory
{
    public enum ArmoryTab
    {
        Characters,
        LightWeapon,
        MediumWeapon,
        HeavyWeapon
    }
}
