namespace Talvitec.Jas.Meta.Model.Analytics
{
    /// <summary>
    /// Describes the reason for access to an item (character, weapon).
    /// </summary>
    public enum AccessType
    {
        /// <summary>
        /// Access opened with default unlock mechanics.
        /// </summary>
        Default,

        /// <summary>
        /// Access opened during subscription duration.
        /// </summary>
        Subscription,
    }
}
