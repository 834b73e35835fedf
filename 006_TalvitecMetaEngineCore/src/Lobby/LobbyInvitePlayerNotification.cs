/*
 * Describes an invitation to join a lobby: which lobby, which member sent it, the lobby data at
 * sending time and a timestamp, and maps it to and from a MessagePack DTO. Unlike the data-changed
 * notification it carries no lobby version, and Lobby sends invites without advancing one. Here
 * ToDto and ToModel are also public, with the interface methods forwarding to them.
 */
using System;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Lobby
{
	public class LobbyInvitePlayerNotification : ILobbyNotification, IModelToDto<LobbyInvitePlayerNotificationDto>
	{
		public readonly LobbyId       LobbyId;
		public readonly PlayerId      MemberId;
		public readonly BundleSnapshot LobbyData;
		public readonly DateTime       CreatedAt;

		public LobbyInvitePlayerNotification(LobbyId lobbyId, PlayerId memberId, BundleSnapshot lobbyData, DateTime createdAt)
		{
			LobbyId   = lobbyId;
			MemberId  = memberId;
			LobbyData = lobbyData;
			CreatedAt = createdAt;
		}

		object IModelToDto.ToDto()
		{
			return ToDto();
		}

		public LobbyInvitePlayerNotificationDto ToDto()
		{
			return new LobbyInvitePlayerNotificationDto
			{
				LobbyId   = LobbyId.Value,
				MemberId  = MemberId.Value,
				LobbyData = ModelToDtoConverter.CreateBundleSnapshotDto(LobbyData),
				CreatedAt = CreatedAt.Ticks
			};
		}
	}

	[MessagePackObject]
	public class LobbyInvitePlayerNotificationDto : IDtoToModel<LobbyInvitePlayerNotification>
	{
		[Key(0)]
		public string LobbyId { get; set; }

		[Key(1)]
		public string MemberId { get; set; }

		[Key(2)]
		public BundleDto LobbyData { get; set; }

		[Key(3)]
		public long CreatedAt { get; set; }

		object IDtoToModel.ToModel()
		{
			return ToModel();
		}

		public LobbyInvitePlayerNotification ToModel()
		{
			var lobbyId    = new LobbyId(LobbyId);
			var memberId   = new PlayerId(MemberId);
			var lobbyData  = DtoToModelConverter.CreateBundleSnapshot(LobbyData);
			// The kind is restored as Utc whatever the sender held. Lobby stamps invites with
			// DateTime.UtcNow, so a round trip keeps the same instant.
			var createdAt  = new DateTime(CreatedAt, DateTimeKind.Utc);

			return new LobbyInvitePlayerNotification(lobbyId, memberId, lobbyData, createdAt);
		}
	}
}
