/*
 * Fixed bundle keys: time and number for the squad's ready-to-battle data, and status and number
 * for a member's.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
	public static class SquadMemberDataKey
	{
		public static readonly BundleKey SquadReadyToBattleTime = (BundleKey)"S_RDT";
		public static readonly BundleKey SquadReadyToBattleNumber = (BundleKey)"S_RDN";

		public static readonly BundleKey MemberReadyToBattleStatus = (BundleKey)"M_RDS";
		public static readonly BundleKey MemberReadyToBattleNumber = (BundleKey)"M_RDN";
	}
}
