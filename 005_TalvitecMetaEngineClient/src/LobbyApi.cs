/*
 * Wraps the gateway transport with lobby calls: each public method checks that the object is not
 * disposed, turns model values into protocol DTOs, sends one request/response RPC and, where a
 * lobby comes back, rebuilds a versioned LobbySnapshot through CreateLobbySnapshotFromDto.
 * Server-pushed lobby notifications reach OnNotification, which the constructor subscribes to the
 * transport and BeforeDispose unsubscribes, and are passed on to the matching public event by
 * their runtime type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Api.Protocol.Lobby;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Core.Lobby;
using Talvitec.Meta.Engine.Transport;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Meta.Engine.Client
{
	public delegate void LobbyMemberJoinedEvent(
		LobbyMemberJoinedNotification notification);

	public delegate void LobbyMemberLeaveEvent(
		LobbyMemberLeaveNotification notification);

	public delegate void LobbyDataChangedEvent(
		LobbyDataChangedNotification notification);

	public delegate void LobbyMemberDataChangedEvent(
		LobbyMemberDataChangedNotification notification);

	public delegate void LobbyOwnerChangedEvent(
		LobbyOwnerChangedNotification notification);

	public delegate void LobbyInviteReceivedEvent(
		LobbyInvitePlayerNotification notification);

	public class LobbyApi : GatewayApiBase
	{
		public LobbyApi(IGatewayTransport transport) : base(transport)
		{
			// Subscribing here and unsubscribing in BeforeDispose keeps the transport from calling
			// into this object once it is disposed; without the removal, a disposed instance would
			// still raise its events.
			Transport.OnNotification += OnNotification;
		}

		protected override void BeforeDispose()
		{
			Transport.OnNotification -= OnNotification;
		}

		/// <summary>
		/// Handlers run inside OnNotification itself, one event per notification type.
		/// </summary>
		public event LobbyMemberJoinedEvent? OnMemberJoined;
		public event LobbyMemberLeaveEvent? OnMemberLeave;
		public event LobbyDataChangedEvent? OnLobbyDataChanged;
		public event LobbyMemberDataChangedEvent? OnMemberDataChanged;
		public event LobbyOwnerChangedEvent? OnLobbyOwnerChanged;
		public event LobbyInviteReceivedEvent? OnLobbyInviteReceived;

		public async Task<Versioned<LobbySnapshot>> Create(
			Bundle lobbyData,
			Bundle ownerData,
			int membersLimit,
			LobbyId? lobbyId = null)
		{
			EnsureNotDisposed();

			// When lobbyId is null the request's LobbyId is null too.
			var request = new LobbyCreateRpc.Request
			{
				LobbyId = lobbyId?.Value,
				LobbyData = ModelToDtoConverter.CreateBundleSnapshotDto(
					lobbyData.CreateSnapshot()),
				OwnerData = ModelToDtoConverter.CreateBundleSnapshotDto(
					ownerData.CreateSnapshot()),
				MembersLimit = membersLimit
			};

			var lobbyCreateResponse = await Send<
				LobbyCreateRpc.Request,
				LobbyCreateRpc.Response>(request);

			// The caller gets the lobby as the server returned it, including the version it
			// assigned, not as built from the arguments.
			return CreateLobbySnapshotFromDto(lobbyCreateResponse.Lobby);
		}

		public async Task<Versioned<LobbySnapshot>> Join(
			LobbyId lobbyId,
			Bundle memberData)
		{
			EnsureNotDisposed();

			var request = new LobbyJoinRpc.Request
			{
				LobbyId = lobbyId.Value,
				MemberData = ModelToDtoConverter.CreateBundleSnapshotDto(
					memberData.CreateSnapshot())
			};

			var response = await Send<
				LobbyJoinRpc.Request,
				LobbyJoinRpc.Response>(request);

			return CreateLobbySnapshotFromDto(response.Lobby);
		}

		public async Task<Versioned<LobbySnapshot>> Leave(LobbyId lobbyId)
		{
			EnsureNotDisposed();

			var request = new LobbyLeaveRpc.Request
			{
				LobbyId = lobbyId.Value
			};

			var response = await Send<
				LobbyLeaveRpc.Request,
				LobbyLeaveRpc.Response>(request);

			return CreateLobbySnapshotFromDto(response.Lobby);
		}

		public async Task<Versioned<LobbySnapshot>> Kick(
			LobbyId lobbyId,
			PlayerId memberId)
		{
			EnsureNotDisposed();

			var request = new LobbyKickRpc.Request
			{
				LobbyId = lobbyId.Value,
				MemberId = memberId.Value
			};

			var response = await Send<
				LobbyKickRpc.Request,
				LobbyKickRpc.Response>(request);

			return CreateLobbySnapshotFromDto(response.Lobby);
		}

		/// <summary>
		/// Since this method isn't async, anything EnsureNotDisposed throws reaches the caller
		/// directly instead of through the returned task; the same holds for the other methods that
		/// return Send's task.
		/// </summary>
		public Task SetLobbyData(
			LobbyId lobbyId,
			IReadOnlyDictionary<BundleKey, BundleValue> valuesToSet)
		{
			EnsureNotDisposed();

			var request = new LobbySetDataRpc.Request
			{
				LobbyId = lobbyId.Value,
				DataEntries = new List<BundleEntryDto>()
			};

			// Each key/value pair becomes one entry, in the dictionary's enumeration order; an
			// empty dictionary sends an empty entry list.
			foreach (var valueToSetPair in valuesToSet)
			{
				var dto = ModelToDtoConverter.CreateBundleEntryDto(valueToSetPair);
				request.DataEntries.Add(dto);
			}

			// The response carries no lobby, so the returned task only signals completion or
			// failure.
			return Send<LobbySetDataRpc.Request, LobbySetDataRpc.Response>(
				request);
		}

		public Task DeleteLobbyData(LobbyId lobbyId, BundleKey key)
		{
			EnsureNotDisposed();

			var request = new LobbyDeleteDataRpc.Request
			{
				LobbyId = lobbyId.Value,
				Key = ModelToDtoConverter.CreateBundleKeyDto(key)
			};

			return Send<LobbyDeleteDataRpc.Request, LobbyDeleteDataRpc.Response>(
				request);
		}

		public Task SetLobbyMemberData(
			LobbyId lobbyId,
			IReadOnlyDictionary<BundleKey, BundleValue> valuesToSet)
		{
			EnsureNotDisposed();

			var request = new LobbySetMemberDataRpc.Request
			{
				LobbyId = lobbyId.Value,
				DataEntries = new List<BundleEntryDto>()
			};

			foreach (var valueToSetPair in valuesToSet)
			{
				var dto = ModelToDtoConverter.CreateBundleEntryDto(valueToSetPair);
				request.DataEntries.Add(dto);
			}

			return Send<LobbySetMemberDataRpc.Request, LobbySetMemberDataRpc.Response>(
				request);
		}

		public Task DeleteLobbyMemberData(LobbyId lobbyId, BundleKey key)
		{
			EnsureNotDisposed();

			var request = new LobbyDeleteMemberDataRpc.Request
			{
				LobbyId = lobbyId.Value,
				Key = ModelToDtoConverter.CreateBundleKeyDto(key)
			};

			return Send<
				LobbyDeleteMemberDataRpc.Request,
				LobbyDeleteMemberDataRpc.Response>(request);
		}

		public async Task<Maybe<Versioned<LobbySnapshot>>> GetLobby(
			LobbyId lobbyId,
			Maybe<Version> knownLobbyVersion = default)
		{
			EnsureNotDisposed();

			var request = new LobbySnapshotRpc.Request
			{
				LobbyId = lobbyId.Value,
				LobbyVersion = knownLobbyVersion
					.Map(c => (int?)c.Value)
					.GetOrElse(null as int?)
			};

			var response = await Send<
				LobbySnapshotRpc.Request,
				LobbySnapshotRpc.Response>(request);

			// A null lobby is returned as None, not as an exception.
			if (response.Lobby == null)
			{
				return Maybe<Versioned<LobbySnapshot>>.None;
			}

			return Maybe.Some(CreateLobbySnapshotFromDto(response.Lobby));
		}

		public Task InvitePlayer(LobbyId lobbyId, PlayerId playerId)
		{
			EnsureNotDisposed();

			var request = new LobbyInvitePlayerRpc.Request
			{
				LobbyId = lobbyId.Value,
				PlayerId = playerId.Value
			};

			return Send<
				LobbyInvitePlayerRpc.Request,
				LobbyInvitePlayerRpc.Response>(request);
		}

		/// <summary>
		/// Shared by every RPC that returns a lobby: members, owner, data and limit are rebuilt
		/// from the DTO, member order follows lobbyDto.Members, and bundles are built with
		/// internedStrings set to null.
		/// </summary>
		static Versioned<LobbySnapshot> CreateLobbySnapshotFromDto(LobbyDto lobbyDto)
		{
			var members = new List<LobbySnapshot.Member>();

			foreach (var member in lobbyDto.Members)
			{
				var memberId = new PlayerId(member.Id);
				var memberDataBundle = DtoToModelConverter.CreateBundleSnapshot(
					member.Data,
					internedStrings: null);

				var memberSnapshot = new LobbySnapshot.Member(
					memberId,
					memberDataBundle);

				members.Add(memberSnapshot);
			}

			var snapshot = new LobbySnapshot(
				new LobbyId(lobbyDto.Id),
				new Version(lobbyDto.Version),
				new PlayerId(lobbyDto.OwnerId),
				DtoToModelConverter.CreateBundleSnapshot(
					lobbyDto.Data,
					internedStrings: null),
				lobbyDto.MembersLimit,
				members);

			// The wrapper's version and the snapshot's own version both come from
			// lobbyDto.Version, so they always agree.
			var version = new Version(lobbyDto.Version);
			return new Versioned<LobbySnapshot>(snapshot, version);
		}

		/// <summary>
		/// A notification that matches none of the types below is ignored, and so is one whose
		/// event has no subscribers.
		/// </summary>
		void OnNotification(object? notification, DateTime sentAt)
		{
			if (notification is LobbyMemberJoinedNotification memberJoinedNotification)
			{
				OnMemberJoined?.Invoke(memberJoinedNotification);
			}
			else if (notification is LobbyMemberLeaveNotification memberLeaveNotification)
			{
				OnMemberLeave?.Invoke(memberLeaveNotification);
			}
			else if (notification is LobbyDataChangedNotification lobbyDataChangedNotification)
			{
				OnLobbyDataChanged?.Invoke(lobbyDataChangedNotification);
			}
			else if (notification is LobbyMemberDataChangedNotification
				memberDataChangedNotification)
			{
				OnMemberDataChanged?.Invoke(memberDataChangedNotification);
			}
			else if (notification is LobbyOwnerChangedNotification ownerChangedNotification)
			{
				OnLobbyOwnerChanged?.Invoke(ownerChangedNotification);
			}
			else if (notification is LobbyInvitePlayerNotification invitePlayerNotification)
			{
				// Invite notifications are the only ones altered before they are raised: their
				// timestamp is moved onto the local clock.
				var localReceivedTime = DateTime.UtcNow;

				// With CreatedAt at T and sentAt at T+2s this is 2s; only the gap between the two
				// given timestamps is used, not their absolute values.
				var latency = sentAt - invitePlayerNotification.CreatedAt;
				// With local UTC now at L the result is L−2s, an estimate of the creation time on
				// the local clock.
				var timeLivedOnGateway = localReceivedTime - latency;

				// The notification is rebuilt with the same lobby, member and data and only the
				// time replaced.
				var modifiedNotification = new LobbyInvitePlayerNotification(
					invitePlayerNotification.LobbyId,
					invitePlayerNotification.MemberId,
					invitePlayerNotification.LobbyData,
					timeLivedOnGateway);

				OnLobbyInviteReceived?.Invoke(modifiedNotification);
			}
		}
	}
}
