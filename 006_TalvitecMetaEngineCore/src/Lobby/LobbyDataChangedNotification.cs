/*
 * Carries a lobby's full data snapshot, together with the lobby id and the version it reached, and
 * converts between this model and a MessagePack DTO for transport. Lobby builds one after
 * SetLobbyData or DeleteLobbyData. ToDto flattens the id and version to their raw values and the
 * bundle through ModelToDtoConverter, and ToModel rebuilds each through its own constructor.
 */
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Lobby
{
	public class LobbyDataChangedNotification : ILobbyNotification, IModelToDto<LobbyDataChangedNotificationDto>
	{
		public readonly LobbyId      LobbyId;
		public readonly Version      LobbyVersion;
		public readonly BundleSnapshot LobbyData;

		public LobbyDataChangedNotification(LobbyId lobbyId, Version lobbyVersion, BundleSnapshot lobbyData)
		{
			LobbyId      = lobbyId;
			LobbyVersion = lobbyVersion;
			LobbyData    = lobbyData;
		}

		object IModelToDto.ToDto()
		{
			// The non-generic path forwards to the typed explicit implementation, so both
			// interface views yield the same DTO.
			return ((IModelToDto<LobbyDataChangedNotificationDto>) this).ToDto();
		}

		LobbyDataChangedNotificationDto IModelToDto<LobbyDataChangedNotificationDto>.ToDto()
		{
			return new LobbyDataChangedNotificationDto
			{
				LobbyId      = LobbyId.Value,
				LobbyVersion = LobbyVersion.Value,
				LobbyData    = ModelToDtoConverter.CreateBundleSnapshotDto(LobbyData)
			};
		}
	}

	/// <summary>
	/// The integer keys fix each field's wire position, so renumbering them breaks reading messages
	/// serialized with the old numbering.
	/// </summary>
	[MessagePackObject]
	public class LobbyDataChangedNotificationDto : IDtoToModel<LobbyDataChangedNotification>
	{
		[Key(0)]
		public string LobbyId { get; set; }

		[Key(1)]
		public int LobbyVersion { get; set; }

		[Key(2)]
		public BundleDto LobbyData { get; set; }

		object IDtoToModel.ToModel()
		{
			return ((IDtoToModel<LobbyDataChangedNotification>) this).ToModel();
		}

		LobbyDataChangedNotification IDtoToModel<LobbyDataChangedNotification>.ToModel()
		{
			// Going through LobbyId's constructor applies its Ensure.NotBlank check to incoming
			// data.
			var lobbyId      = new LobbyId(LobbyId);
			var lobbyVersion = new Version(LobbyVersion);
			var lobbyData    = DtoToModelConverter.CreateBundleSnapshot(LobbyData);

			return new LobbyDataChangedNotification(lobbyId, lobbyVersion, lobbyData);
		}
	}
}
