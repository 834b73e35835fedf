/*
 * Lobby operations in DTO terms. Creating a lobby takes owner data and a member limit. Creating,
 * joining, leaving and kicking each return the resulting lobby DTO, while data edits and
 * invitations return nothing.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Meta.Engine.Core.Lobby
{
    /// <summary>
    /// The lobby requests of members, in DTO form.
    /// </summary>
    public interface ILobbyLogic
    {
        LobbyId LobbyId { get; }
        LobbyDto CreateLobby(PlayerId ownerId, BundleDto lobbyData, BundleDto ownerData, int membersLimit);
        LobbyDto Join(PlayerId memberId, BundleDto memberData);
        LobbyDto Leave(PlayerId memberId);
        LobbyDto Kick(PlayerId kickerId, PlayerId memberId);
        void SetLobbyData(PlayerId memberId, List<BundleEntryDto> data);
        void DeleteLobbyData(PlayerId memberId, BundleKeyDto key);
        void SetLobbyMemberData(PlayerId memberId, List<BundleEntryDto> memberData);
        void DeleteLobbyMemberData(PlayerId memberId, BundleKeyDto key);
        /// <summary>
        /// Takes the lobby version the caller already knows, or null, and the Maybe result can be
        /// empty.
        /// </summary>
        Maybe<LobbyDto> GetLobbySnapshot(PlayerId memberId, Version? knownLobbyVersion);
        void InvitePlayer(PlayerId invitingMemberId, PlayerId invitedPlayerId);
    }
}
