namespace Talvitec.Jas.Shared.Model
{
    /// <summary>
    /// The class a weapon's view description names for it; its icon and localized name are keyed
    /// by it, and its name is the weapon's upgrade token kind (TokensProvider). Unknown has no name.
    /// </summary>
    public enum WeaponClass
    {
        Unknown = 0,
        Gun,
    }
}
