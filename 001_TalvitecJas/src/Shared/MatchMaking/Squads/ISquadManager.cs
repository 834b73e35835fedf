/*
 * Contract for the local player's squad. Asynchronous calls create a squad, join one by accepting
 * an invite, invite, kick, change readiness, leave and start matchmaking, and most of them return
 * the resulting squad. Events report invites arriving or expiring and members joining, leaving,
 * changing readiness or ownership, as well as the move to matchmaking. It is IDisposable, so
 * whoever owns it disposes of it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Lobby;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
    /// <summary>
    /// The player's squad: invites in and out, members, readiness and the start of matchmaking,
    /// with events for each change.
    /// </summary>
    public interface ISquadManager : IDisposable
    {
        event Action<SquadInviteIncome> OnIncomeInviteReceived;

        event Action<SquadInviteIncome> OnIncomeInviteExpired;

        event Action<SquadInviteOutcome> OnOutcomeInviteExpired;

        event Action<PlayerId, Squad> OnMemberJoinedToSquad;

        event Action<PlayerId, Squad> OnMemberLeavedSquad;

        event Action<PlayerId, Squad, bool> OnMemberReadyToBattleChanged;

        event Action<PlayerId, Squad> OnSquadOwnerChanged;

        event Action<SquadData> OnGoToMatchMaking;

        Task<ISquad> CreateSquad();

        Task<ISquad> AcceptInvite(SquadInviteIncome invite);

        Task<ISquad> InvitePlayer(PlayerId playerId);

        Task<ISquad> KickPlayer(PlayerId playerId);

        Task<ISquad> SetIsReadyToBattle(bool newStatus);

        Task LeaveSquad();

        Task StartMatchMaking();

        /// <summary>
        /// Fills a list that the caller passes by ref with the incoming invites.
        /// </summary>
        void GetIncomeInvitesTo(ref List<SquadInviteIncome> outInvites);

        bool RejectIncomeInvite(SquadInviteIncome invite);

        bool RejectIncomeInvite(LobbyId squadId);

        bool TryGetCurrentSquad(out Squad squad);
    }
}
