/*
 * Lobby notification that a member's data changed at a given lobby version, paired with a
 * MessagePack DTO for transport. ToDto unwraps the id and version values and converts the member
 * bundle snapshot to a BundleDto; ToModel wraps the raw values again and converts the bundle back
 * into a snapshot. Both directions are explicit interface implementations, reachable only through
 * IModelToDto or IDtoToModel, and each untyped overload forwards to its typed one through a cast.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Commons.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Lobby
{
    public class LobbyMemberDataChangedNotification : ILobbyNotification, IModelToDto<LobbyMemberDataChangedNotificationDto>
    {
        public readonly LobbyId LobbyId;
        public readonly Version LobbyVersion;
        public readonly PlayerId MemberId;
        public readonly BundleSnapshot MemberData;

        public LobbyMemberDataChangedNotification(
            LobbyId lobbyId,
            Version lobbyVersion,
            PlayerId memberId,
            BundleSnapshot memberData)
        {
            LobbyId = lobbyId;
            LobbyVersion = lobbyVersion;
            MemberId = memberId;
            MemberData = memberData;
        }

        object IModelToDto.ToDto()
        {
            return ((IModelToDto<LobbyMemberDataChangedNotificationDto>) this).ToDto();
        }

        LobbyMemberDataChangedNotificationDto IModelToDto<LobbyMemberDataChangedNotificationDto>.ToDto()
        {
            return new LobbyMemberDataChangedNotificationDto
            {
                LobbyId = LobbyId.Value,
                LobbyVersion =
                    LobbyVersion.Value,
                MemberId = MemberId.Value,
                MemberData = ModelToDtoConverter.CreateBundleSnapshotDto(MemberData)
            };
        }
    }

    [MessagePackObject]
    public class LobbyMemberDataChangedNotificationDto : IDtoToModel<LobbyMemberDataChangedNotification>
    {
        /// <summary>
        /// Keys 0 to 3 fix the positions on the wire, so reordering them breaks messages that are
        /// already serialized.
        /// </summary>
        [Key(0)] public string LobbyId { get; set; }
        /// <summary>
        /// Raw Version value; ToModel wraps it back with new Version.
        /// </summary>
        [Key(1)] public int LobbyVersion { get; set; }
        [Key(2)] public string MemberId { get; set; }
        [Key(3)] public BundleDto MemberData { get; set; }

        object IDtoToModel.ToModel()
        {
            return ((IDtoToModel<LobbyMemberDataChangedNotification>) this).ToModel();
        }

        LobbyMemberDataChangedNotification IDtoToModel<LobbyMemberDataChangedNotification>.ToModel()
        {
            return new LobbyMemberDataChangedNotification(
                new LobbyId(LobbyId),
                new Version(LobbyVersion),
                new PlayerId(MemberId),
                DtoToModelConverter.CreateBundleSnapshot(MemberData));
        }
    }
}
