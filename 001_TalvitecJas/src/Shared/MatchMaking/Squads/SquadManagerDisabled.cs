/*
 * Squad manager that refuses every operation: each task-returning and query method throws
 * NotImplementedException, and its events are declared but never raised. Only Dispose completes
 * normally.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Lobby;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
	public class SquadManagerDisabled : ISquadManager
	{
		/// <summary>
		/// Nothing in this class raises these events, so handlers subscribed here are never called.
		/// </summary>
		public event Action<SquadInviteIncome> OnIncomeInviteReceived;
		
		public event Action<SquadInviteIncome> OnIncomeInviteExpired;
		
		public event Action<SquadInviteOutcome> OnOutcomeInviteExpired;
		
		public event Action<PlayerId, Squad> OnMemberJoinedToSquad;
		
		public event Action<PlayerId, Squad> OnMemberLeavedSquad;
		
		public event Action<PlayerId, Squad, bool> OnMemberReadyToBattleChanged;
		
		public event Action<PlayerId, Squad> OnSquadOwnerChanged;
		
		public event Action<SquadData> OnGoToMatchMaking;

		/// <summary>
		/// The throw happens at the call itself, not as a faulted task, so callers hit it before
		/// any await.
		/// </summary>
		public Task<ISquad> CreateSquad()
		{
			throw new NotImplementedException("Squad manager disabled.");
		}

		public Task<ISquad> AcceptInvite(SquadInviteIncome invite)
		{
			throw new NotImplementedException("Squad manager disabled.");
		}

		public Task<ISquad> InvitePlayer(PlayerId playerId)
		{
			throw new NotImplementedException("Squad manager disabled.");
		}

		public Task<ISquad> KickPlayer(PlayerId playerId)
		{
			throw new NotImplementedException("Squad manager disabled.");
		}

		public Task<ISquad> SetIsReadyToBattle(bool newStatus)
		{
			throw new NotImplementedException("Squad manager disabled.");
		}

		public Task LeaveSquad()
		{
			throw new NotImplementedException("Squad manager disabled.");
		}

		public Task StartMatchMaking()
		{
			throw new NotImplementedException("Squad manager disabled.");
		}

		/// <summary>
		/// Throws instead of leaving outInvites as it was, so callers cannot read this as an empty
		/// invite list.
		/// </summary>
		public void GetIncomeInvitesTo(ref List<SquadInviteIncome> outInvites)
		{
			throw new NotImplementedException("Squad manager disabled.");
		}

		public bool RejectIncomeInvite(SquadInviteIncome invite)
		{
			throw new NotImplementedException("Squad manager disabled.");
		}

		public bool RejectIncomeInvite(LobbyId squadId)
		{
			throw new NotImplementedException("Squad manager disabled.");
		}

		/// <summary>
		/// Throws instead of returning false, so even this Try-style probe must be guarded when
		/// using this manager.
		/// </summary>
		public bool TryGetCurrentSquad(out Squad squad)
		{
			throw new NotImplementedException("Squad manager disabled.");
		}

		/// <summary>
		/// Holds no resources, so there is nothing to release.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
