namespace Talvitec.Jas.Meta.Model.Quests
{
    /// <summary>
    /// The values are implicit, from Free = 0 to Collected = 4. New states belong at the end, or
    /// the ints stored under the quest "state" key shift meaning.
    /// </summary>
    public enum QuestState
    {
        /// <summary>
        /// Free to use by new perpetual quests and every ready group quest.
        /// </summary>
        Free,

        /// <summary>
        /// Disabled until rerolled.
        /// </summary>
        Disabled,

        Active,

        /// <summary>
        /// Completed, could be granted.
        /// </summary>
        CanCollect,

        /// <summary>
        /// Granted and could be awarded.
        /// </summary>
        Collected,
    }
}
