/*
 * Contract of a single lobby. It covers id, version and owner, joining, leaving and kicking, and
 * lobby-wide and per-member bundle data that is set in batches and deleted by key. DTO snapshots
 * can be taken with or without a member id.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Meta.Engine.Core.Lobby
{
    /// <summary>
    /// One lobby's members and data, as LobbyLogic drives it.
    /// </summary>
    public interface ILobby
    {
        LobbyId Id { get; }
        Version Version { get; }
        PlayerId OwnerId { get; }
        void Join(PlayerId memberId, BundleSnapshot memberData);
        void Leave(PlayerId memberId);
        void Kick(PlayerId kickerId, PlayerId memberId);
        BundleSnapshot GetLobbyDataSnapshot();
        void SetLobbyData(PlayerId memberId, IReadOnlyDictionary<BundleKey, BundleValue> values);
        void DeleteLobbyData(PlayerId memberId, BundleKey key);
        BundleSnapshot GetMemberDataSnapshot(PlayerId memberId);
        void SetMemberData(PlayerId memberId, IReadOnlyDictionary<BundleKey, BundleValue> values);
        void DeleteMemberData(PlayerId memberId, BundleKey key);
        LobbyDto CreateSnapshot(PlayerId memberId);
        LobbyDto CreateSnapshot();
        /// <summary>
        /// Names the inviting member and the invited player by id.
        /// </summary>
        void InvitePlayer(PlayerId invitingMemberId, PlayerId invitedPlayerId);
    }
}
