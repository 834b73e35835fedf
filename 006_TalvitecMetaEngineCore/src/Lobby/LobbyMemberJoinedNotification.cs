/*
 * Lobby notification that a member joined, carrying the lobby version, the member count, and the
 * member's id and data, with a MessagePack DTO for transport. The model-to-DTO direction unwraps
 * ids and the version and converts the member snapshot to a BundleDto; the DTO-to-model direction
 * rebuilds them with new LobbyId, Version, PlayerId and DtoToModelConverter. Both are explicit
 * interface implementations whose untyped overloads forward through a cast.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Commons.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Lobby
{
    public class LobbyMemberJoinedNotification : ILobbyNotification, IModelToDto<LobbyMemberJoinedNotificationDto>
    {
        public readonly LobbyId LobbyId;
        public readonly Version LobbyVersion;
        /// <summary>
        /// A plain count, copied as is in both directions with no wrapper type.
        /// </summary>
        public readonly int LobbyMembersCount;
        public readonly PlayerId MemberId;
        public readonly BundleSnapshot MemberData;

        public LobbyMemberJoinedNotification(
            LobbyId lobbyId,
            Version lobbyVersion,
            int lobbyMembersCount,
            PlayerId memberId,
            BundleSnapshot memberData)
        {
            LobbyId = lobbyId;
            LobbyVersion = lobbyVersion;
            LobbyMembersCount = lobbyMembersCount;
            MemberId = memberId;
            MemberData = memberData;
        }

        object IModelToDto.ToDto()
        {
            return ((IModelToDto<LobbyMemberJoinedNotificationDto>) this).ToDto();
        }

        LobbyMemberJoinedNotificationDto IModelToDto<LobbyMemberJoinedNotificationDto>.ToDto()
        {
            // Initializer order does not matter on the wire; only the Key attributes on the DTO
            // decide positions.
            return new LobbyMemberJoinedNotificationDto
            {
                LobbyId = LobbyId.Value,
                LobbyVersion = LobbyVersion.Value,
                MemberId = MemberId.Value,
                LobbyMembersCount = LobbyMembersCount,
                MemberData = ModelToDtoConverter.CreateBundleSnapshotDto(MemberData),
            };
        }
    }

    [MessagePackObject]
    public class LobbyMemberJoinedNotificationDto : IDtoToModel<LobbyMemberJoinedNotification>
    {
        [Key(0)] public string LobbyId { get; set; }
        [Key(1)] public int LobbyVersion { get; set; }
        /// <summary>
        /// Here the count sits at key 2 and MemberId at key 3, unlike the data-changed DTO, so
        /// these two DTOs cannot read each other's bytes.
        /// </summary>
        [Key(2)] public int LobbyMembersCount { get; set; }
        [Key(3)] public string MemberId { get; set; }
        [Key(4)] public BundleDto MemberData { get; set; }

        object IDtoToModel.ToModel()
        {
            return ((IDtoToModel<LobbyMemberJoinedNotification>) this).ToModel();
        }

        LobbyMemberJoinedNotification IDtoToModel<LobbyMemberJoinedNotification>.ToModel()
        {
            return new LobbyMemberJoinedNotification(
                new LobbyId(LobbyId),
                new Version(LobbyVersion),
                LobbyMembersCount,
                new PlayerId(MemberId),
                DtoToModelConverter.CreateBundleSnapshot(MemberData));
        }
    }
}
