namespace Talvitec.Jas.Meta.Model.Abilities
{
    /// <summary>
    /// Describes how ability trigger triggers ability activation.
    /// </summary>
    public enum AbilityTriggerKind
    {
        /// <summary>
        /// The values are implicit: WeaponLike is 0, the default of an unset field.
        /// </summary>
        WeaponLike,
        AbilityActivation,
    }
}
