/*
 * Orders incoming invites by ascending Id.Value through a single shared instance, not by
 * CreatedAt.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
    public class SquadInviteIncomeCreateOrderComparer : IComparer<SquadInviteIncome>
    {
        public static readonly SquadInviteIncomeCreateOrderComparer Instance = new SquadInviteIncomeCreateOrderComparer();
        
        /// <summary>
        /// The private constructor leaves Instance as the only way to get this comparer.
        /// </summary>
        private SquadInviteIncomeCreateOrderComparer() { }
        
        public int Compare(SquadInviteIncome x, SquadInviteIncome y)
        {
            return x.Id.Value.CompareTo(y.Id.Value);
        }
    }
}
