/*
 * Lobby notification that ownership changed at a given lobby version, with the member count, plus
 * a MessagePack DTO for transport. Unlike the sibling notifications, ToDto and ToModel are public,
 * so callers can convert without casting to the interface; the untyped interface methods simply
 * forward to them. Conversion only unwraps or rewraps the id, version and owner values.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Commons.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Lobby
{
    public class LobbyOwnerChangedNotification : ILobbyNotification, 
                                                 IModelToDto<LobbyOwnerChangedNotificationDto>
    {
        public readonly LobbyId LobbyId;
        public readonly Version LobbyVersion;
        public readonly int LobbyMembersCount;
        /// <summary>
        /// OwnerId travels as its raw string Value and is rewrapped with new PlayerId on the way
        /// back.
        /// </summary>
        public readonly PlayerId OwnerId;

        public LobbyOwnerChangedNotification(
            LobbyId lobbyId,
            Version lobbyVersion,
            int lobbyMembersCount,
            PlayerId ownerId)
        {
            LobbyId = lobbyId;
            LobbyVersion = lobbyVersion;
            LobbyMembersCount = lobbyMembersCount;
            OwnerId = ownerId;
        }

        object IModelToDto.ToDto()
        {
            return ToDto();
        }

        public LobbyOwnerChangedNotificationDto ToDto()
        {
            return new LobbyOwnerChangedNotificationDto
            {
                LobbyId = LobbyId.Value,
                LobbyVersion = LobbyVersion.Value,
                LobbyMembersCount = LobbyMembersCount,
                OwnerId = OwnerId.Value,
            };
        }
    }

    [MessagePackObject]
    public class LobbyOwnerChangedNotificationDto : IDtoToModel<LobbyOwnerChangedNotification>
    {
        /// <summary>
        /// These Key indices fix positions 0 to 3 on the wire.
        /// </summary>
        [Key(0)] public string LobbyId { get; set; }
        [Key(1)] public int LobbyVersion { get; set; }
        [Key(2)] public int LobbyMembersCount { get; set; }
        [Key(3)] public string OwnerId { get; set; }
        
        object IDtoToModel.ToModel()
        {
            return ToModel();
        }

        public LobbyOwnerChangedNotification ToModel()
        {
            return new LobbyOwnerChangedNotification(
                new LobbyId(LobbyId),
                new Version(LobbyVersion),
                LobbyMembersCount,
                new PlayerId(OwnerId));
        }
    }
}
