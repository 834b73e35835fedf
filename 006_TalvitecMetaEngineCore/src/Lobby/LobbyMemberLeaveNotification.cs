/*
 * Lobby notification that a member left, carrying the lobby version, the member count, a
 * lobby-closed flag and the member id, with a MessagePack DTO for transport. Unlike the join and
 * data notifications it has no member bundle, so conversion only copies values, unwrapping or
 * rewrapping ids and the version. The model class is sealed and the DTO is not; both conversions
 * are explicit interface implementations whose untyped overloads cast to the typed one.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Commons.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Lobby
{
    public sealed class LobbyMemberLeaveNotification : ILobbyNotification, 
                                                        IModelToDto<LobbyMemberLeaveNotificationDto>
    {
        public readonly LobbyId LobbyId;
        public readonly Version LobbyVersion;
        public readonly int LobbyMembersCount;
        /// <summary>
        /// Set by whoever creates the notification; nothing here derives it from LobbyMembersCount.
        /// </summary>
        public readonly bool LobbyClosed;
        public readonly PlayerId MemberId;

        public LobbyMemberLeaveNotification(
            LobbyId lobbyId,
            Version lobbyVersion,
            int lobbyMembersCount,
            bool lobbyClosed,
            PlayerId memberId)
        {
            LobbyId = lobbyId;
            LobbyVersion = lobbyVersion;
            LobbyMembersCount = lobbyMembersCount;
            LobbyClosed = lobbyClosed;
            MemberId = memberId;
        }

        object IModelToDto.ToDto()
        {
            return ((IModelToDto<LobbyMemberLeaveNotificationDto>) this).ToDto();
        }

        LobbyMemberLeaveNotificationDto IModelToDto<LobbyMemberLeaveNotificationDto>.ToDto()
        {
            return new LobbyMemberLeaveNotificationDto
            {
                LobbyId = LobbyId.Value,
                LobbyVersion = LobbyVersion.Value,
                LobbyMembersCount = LobbyMembersCount,
                LobbyClosed = LobbyClosed,
                MemberId = MemberId.Value
            };
        }
    }

    [MessagePackObject]
    public class LobbyMemberLeaveNotificationDto : IDtoToModel<LobbyMemberLeaveNotification>
    {
        [Key(0)] public string LobbyId { get; set; }
        [Key(1)] public int LobbyVersion { get; set; }
        [Key(2)] public int LobbyMembersCount { get; set; }
        /// <summary>
        /// Key 3 holds the closed flag and key 4 the member id; changing these indices breaks
        /// messages already encoded.
        /// </summary>
        [Key(3)] public bool LobbyClosed{ get; set; }
        [Key(4)] public string MemberId { get; set; }
        
        object IDtoToModel.ToModel()
        {
            return ((IDtoToModel<LobbyMemberLeaveNotification>) this).ToModel();
        }

        /// <summary>
        /// Argument order must follow the model constructor: id, version, count, closed flag, then
        /// member.
        /// </summary>
        LobbyMemberLeaveNotification IDtoToModel<LobbyMemberLeaveNotification>.ToModel()
        {
            return new LobbyMemberLeaveNotification(
                new LobbyId(LobbyId),
                new Version(LobbyVersion),
                LobbyMembersCount,
                LobbyClosed,
                new PlayerId(MemberId));
        }
    }
}
