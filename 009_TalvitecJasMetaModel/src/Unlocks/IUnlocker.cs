namespace Talvitec.Jas.Meta.Model.Unlocks
{
    /// <summary>
    /// An abstract part of the game unlock system.
    /// It determines which character, weapon, armor skin or any other unlockable part
    /// is accessible to the player.
    ///
    /// The IUnlocker works with abstract requirements.
    /// Requirements determine what conditions the player must meet to unlock something.
    /// </summary>
    public interface IUnlocker
    {
        /// <summary>
        /// No context is passed, so each implementation supplies the player state it checks
        /// against.
        /// </summary>
        bool IsLocked(IRequirement requirement);

        void Unlock(IRequirement requirement);
    }
}
