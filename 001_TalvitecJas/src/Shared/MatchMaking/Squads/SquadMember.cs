/*
 * Holds a squad member's identity and a ready-to-battle flag tied to a battle index.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
	public class SquadMember : ISquadMember
	{
		/// <summary>
		/// -1 means no battle index has been recorded yet.
		/// </summary>
		private int _readyToBattleIndex = -1;
		
		public SquadMember(PlayerId playerId, string playerName)
		{
			PlayerId = playerId;
			PlayerName = playerName;
		}

		public PlayerId PlayerId { get; }

		public string PlayerName { get; }

		public bool IsReadyToBattle { get; private set; }

		public bool SetIsReadyToBattle(int battleIndex, bool isMemberReadyToBattle)
		{
			// Reports no change only when both the index and the flag match the stored ones;
			// calling with (2, true) twice reports a change once.
			if (_readyToBattleIndex == battleIndex && IsReadyToBattle == isMemberReadyToBattle)
			{
				return false;
			}
			
			IsReadyToBattle = isMemberReadyToBattle;
			_readyToBattleIndex = battleIndex;
			return true;
		}
	}
}
