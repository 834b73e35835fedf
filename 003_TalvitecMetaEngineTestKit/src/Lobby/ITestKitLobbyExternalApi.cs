/*
 * Declares the lobby operations a test can drive for a named player: creating a lobby with owner
 * data and a member limit, joining, leaving, kicking, changing or deleting lobby and member data,
 * and inviting. The methods return nothing.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Lobby;

namespace Talvitec.Meta.Engine.TestKit.Lobby
{
    public interface ITestKitLobbyExternalApi
    {
        /// <summary>
        /// The lobbyId argument is optional, and null leaves the choice of lobby id to the
        /// implementation.
        /// </summary>
        void Create(PlayerId ownerId, Bundle lobbyData, Bundle ownerData, int membersLimit, LobbyId? lobbyId = null);

        void Join(PlayerId playerId, Bundle memberData);

        void Leave(PlayerId playerId);

        void Kick(PlayerId kickerId, PlayerId targetPlayerId);

        void SetLobbyData(PlayerId ownerId, IReadOnlyDictionary<BundleKey, BundleValue> valuesToSet);

        void DeleteLobbyData(PlayerId ownerId, BundleKey key);

        void SetLobbyMemberData(PlayerId memberId, IReadOnlyDictionary<BundleKey, BundleValue> valuesToSet);

        void DeleteLobbyMemberData(PlayerId memberId, BundleKey key);

        void InvitePlayer(PlayerId invitingId, PlayerId invitedId);
    }
}
