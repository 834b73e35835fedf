namespace Talvitec.Jas.Meta.Model.Weapons
{
    public enum WeaponWeight
    {
        /// <summary>
        /// Use when there is no weapon for the slot
        /// </summary>
        Ability = 0,
        /// <summary>
        /// Light, Medium and Heavy take the implicit values 1, 2 and 3 after Ability at 0.
        /// </summary>
        Light,
        Medium,
        Heavy
    }
}
