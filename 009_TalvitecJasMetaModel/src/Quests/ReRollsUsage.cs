/*
 * Pairs the used and total re-roll counts and derives how many re-rolls remain.
 */
namespace Talvitec.Jas.Meta.Model.Quests
{
    public static class ReRollUsageExtensions
    {
        /// <summary>
        /// This is plain subtraction with no clamping: 3 used of 5 gives 2, and 6 used of 5 gives
        /// -1.
        /// </summary>
        public static int Remains(this ReRollsUsage usage)
        {
            return usage.TotalCount - usage.UsedCount;
        }
    }
    
    /// <summary>
    /// At the moment it's independent per group.
    /// </summary>
    public readonly struct ReRollsUsage
    {
#pragma warning disable 169
        public readonly int UsedCount;
        public readonly int TotalCount;
#pragma warning restore 169

        public ReRollsUsage(int usedCount, int totalCount)
        {
            UsedCount = usedCount;
            TotalCount = totalCount;
        }
    }
}
