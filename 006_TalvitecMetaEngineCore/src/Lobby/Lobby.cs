/*
 * Keeps one lobby's shared data, its members and its owner in memory, and turns each change into a
 * versioned notification for members. Each public mutator first runs guard methods (closed lobby,
 * membership, ownership), then changes state, advances the version through IncLobbyVersion, and
 * fans a message out through NotifyMembers with a recipient filter. The lobby closes once its last
 * member leaves or is kicked, and from then on Join and every other mutator throw LOBBY_CLOSED.
 * When the owner leaves or is kicked, the departure notice is sent first and ownership then passes
 * to a random remaining member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Commons.Time;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Notifications;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Meta.Engine.Core.Lobby
{
	public sealed class Lobby : ILobby
	{
		private static readonly ILog Log = LogManager.Create<Lobby>();
		/// <summary>
		/// Accepts every id. It is only used after the affected player is already out of _members,
		/// so "all" means the remaining members.
		/// </summary>
		private static readonly Func<PlayerId, bool> NotifyAllMembers = _ => true;

		private readonly ILobbyMemberFactory _memberFactory;
		private readonly IStopwatch          _timeSinceCreated;
		private readonly int _maxMembersCount;

		private readonly Bundle _lobbyData;
		private readonly Dictionary<PlayerId, ILobbyMember> _members;
		private readonly Random _rnd;

		/// <summary>
		/// Becomes true only when a removal empties _members. Nothing resets it, because Join
		/// rejects a closed lobby before adding anyone.
		/// </summary>
		private bool    _lobbyClosed;
		/// <summary>
		/// Starts at 1 and advances once per state change; each notification carries the value it
		/// was advanced to. Invites and reads leave it unchanged.
		/// </summary>
		private Version _lobbyVersion;

		public Lobby(
			LobbyId              lobbyId,
			PlayerId             ownerId,
			BundleSnapshot       lobbyData,
			BundleSnapshot       ownerData,
			ILobbyMemberFactory  memberFactory,
			ITimeProvider        timeProvider,
			int                  maxMembersCount
		)
		{
			Id                 = lobbyId;
			OwnerId            = ownerId;
			_lobbyData         = new Bundle(lobbyData);
			_memberFactory     = memberFactory;
			_maxMembersCount   = maxMembersCount;
			_rnd               = new Random();
			_lobbyVersion      = new Version(1);
			// NowAndWatch returns the creation time and also hands out the stopwatch that
			// TimeSinceCreated reads.
			CreatedAt          = timeProvider.NowAndWatch(out _timeSinceCreated);

			_members = new Dictionary<PlayerId, ILobbyMember>();
			// The owner becomes the first member without a version bump or notification, so a
			// fresh lobby has one member at version 1.
			_members.Add(ownerId, _memberFactory.CreateLobbyMember(ownerId, new Bundle(ownerData)));

			if (Log.IsDebugEnabled()) Log.D($"Lobby created (lobby_id={lobbyId.Value},owner_id={ownerId.Value})");
		}

		public LobbyId     Id             { get; }
		public Version     Version        => _lobbyVersion;
		public PlayerId    OwnerId        { get; private set; }
		public DateTime    CreatedAt      { get; }
		public TimeSpan    TimeSinceCreated => _timeSinceCreated.Elapsed;

		public void Join(PlayerId memberId, BundleSnapshot memberData)
		{
			// A player who is already a member returns quietly with no version change, while a
			// full lobby throws.
			if (!EnsureMemberCanJoin(memberId)) return;

			var member = _memberFactory.CreateLobbyMember(memberId, new Bundle(memberData));
			_members.Add(memberId, member);

			var version = IncLobbyVersion();
			var message = new LobbyMemberJoinedNotification(Id, version, _members.Count, memberId, memberData);
			// The joiner gets no joined notice about itself, but the member count in the message
			// already includes it.
			NotifyMembers(message, NotifyAllExcept(memberId));

			if (Log.IsDebugEnabled()) Log.D($"Lobby member joined (lobby_id={Id.Value},member_id={memberId.Value},members_count={_members.Count})");
		}

		public void Leave(PlayerId memberId)
		{
			EnsureThatLobbyIsOpen(memberId);
			EnsureThatMemberOfLobby(memberId, out _);

			// Removing before notifying keeps the leaver out of the recipients.
			_members.Remove(memberId);
			// Example: when the last member leaves, Count is 0, so the lobby closes and the notice
			// reports 0 members with the closed flag set.
			_lobbyClosed = _members.Count == 0;

			var version = IncLobbyVersion();
			var message = new LobbyMemberLeaveNotification(Id, version, (_lobbyClosed) ? 0 : _members.Count, _lobbyClosed, memberId);
			NotifyMembers(message, NotifyAllMembers);

			if (Log.IsDebugEnabled()) {
				Log.D($"Lobby member leaved (lobby_id={Id.Value},member_id={memberId.Value},members_count={_members.Count})");
				if (_lobbyClosed) Log.D($"Lobby closed (lobby_id={Id.Value},owner_id={OwnerId.Value})");
			}

			// Ownership moves only after the leave notice is sent, so members see the leave first
			// and then an owner change carrying the following version. A closed lobby keeps the
			// departed owner's id.
			if (memberId == OwnerId && !_lobbyClosed) SwitchOwnershipToRandomMember();
		}

		public void Kick(PlayerId kickerId, PlayerId memberId)
		{
			EnsureThatLobbyIsOpen(kickerId);
			// Passing the owner check implies membership, so no separate membership check is made.
			// The owner may kick itself, which hands ownership on just as Leave does.
			EnsureThatMemberIsOwner(kickerId);

			// Kicking a non-member is a silent no-op with no version change.
			if (!_members.Remove(memberId, out var kicked)) return;
			_lobbyClosed = _members.Count == 0;

			var version = IncLobbyVersion();
			var message = new LobbyMemberLeaveNotification(Id, version, (_lobbyClosed) ? 0 : _members.Count, _lobbyClosed, memberId);
			NotifyMembers(message, NotifyAllMembers);
			// The kicked member is already removed, so it is told apart from the others.
			kicked.Notify(new Notification(message));

			if (Log.IsDebugEnabled()) Log.D($"Lobby member kicked (lobby_id={Id.Value},member_id={memberId.Value},members_count={_members.Count})");

			if (memberId == OwnerId && !_lobbyClosed) SwitchOwnershipToRandomMember();
		}

		public BundleSnapshot GetLobbyDataSnapshot()
		{
			return _lobbyData.CreateSnapshot();
		}

		public void SetLobbyData(PlayerId memberId, IReadOnlyDictionary<BundleKey, BundleValue> values)
		{
			EnsureThatLobbyIsOpen(memberId);
			EnsureThatMemberIsOwner(memberId);

			foreach (var pair in values)
			{
				// Keys are added or overwritten one by one. An empty dictionary still advances the
				// version and notifies.
				_lobbyData[pair.Key] = pair.Value;
			}

			var version = IncLobbyVersion();
			var message = new LobbyDataChangedNotification(Id, version, _lobbyData.CreateSnapshot());
			// The message carries the whole data snapshot rather than only the changed keys, and
			// the setter is excluded from the recipients.
			NotifyMembers(message, NotifyAllExcept(memberId));
		}

		public void DeleteLobbyData(PlayerId memberId, BundleKey key)
		{
			EnsureThatLobbyIsOpen(memberId);
			EnsureThatMemberIsOwner(memberId);

			var deleted = _lobbyData.Remove(key);
			// Deleting a missing key changes nothing and sends nothing.
			if (!deleted) return;

			var version = IncLobbyVersion();
			var message = new LobbyDataChangedNotification(Id, version, _lobbyData.CreateSnapshot());

			NotifyMembers(message, NotifyAllExcept(memberId));
		}

		public BundleSnapshot GetMemberDataSnapshot(PlayerId memberId)
		{
			EnsureThatMemberOfLobby(memberId, out var member);
			return member.Data.CreateSnapshot();
		}

		public void SetMemberData(PlayerId memberId, IReadOnlyDictionary<BundleKey, BundleValue> values)
		{
			EnsureThatLobbyIsOpen(memberId);
			// Any member may edit its own data; ownership is not required.
			EnsureThatMemberOfLobby(memberId, out var member);

			foreach (var pair in values)
			{
				member.Data[pair.Key] = pair.Value;
			}

			var version = IncLobbyVersion();
			var message = new LobbyMemberDataChangedNotification(Id, version, memberId, member.Data.CreateSnapshot());

			NotifyMembers(message, NotifyAllExcept(memberId));
		}

		public void DeleteMemberData(PlayerId memberId, BundleKey key)
		{
			EnsureThatLobbyIsOpen(memberId);
			EnsureThatMemberOfLobby(memberId, out var member);

			// Unlike DeleteLobbyData, the removal result is ignored here, so a missing key still
			// advances the version and notifies the others.
			member.Data.Remove(key);

			var version = IncLobbyVersion();
			var message = new LobbyMemberDataChangedNotification(Id, version, memberId, member.Data.CreateSnapshot());

			NotifyMembers(message, NotifyAllExcept(memberId));
		}

		public LobbyDto CreateSnapshot(PlayerId memberId)
		{
			EnsureThatLobbyIsOpen(memberId);
			EnsureThatMemberOfLobby(memberId, out _);
			// The parameterless overload skips both checks, so it also works on a closed lobby.
			return CreateSnapshot();
		}

		public LobbyDto CreateSnapshot()
		{
			var lobbyDto = new LobbyDto
			{
				Id           = Id.Value,
				Version      = _lobbyVersion.Value,
				OwnerId      = OwnerId.Value,
				Data         = ModelToDtoConverter.CreateBundleSnapshotDto(_lobbyData.CreateSnapshot()),
				MembersLimit = _maxMembersCount,
				Members      = new LobbyMemberDto[_members.Count]
			};
			// The Members array is sized to the member count and filled in the dictionary's
			// enumeration order.
			int i = 0;
			foreach (var pair in _members)
			{
				var member = pair.Value;
				lobbyDto.Members[i] = new LobbyMemberDto
				{
					Id   = member.Id.Value,
					Data = ModelToDtoConverter.CreateBundleSnapshotDto(member.Data.CreateSnapshot())
				};
				i++;
			}
			return lobbyDto;
		}

		public void InvitePlayer(PlayerId invitingMemberId, PlayerId invitedPlayerId)
		{
			EnsureThatLobbyIsOpen(invitingMemberId);
			EnsureThatMemberOfLobby(invitingMemberId, out var invitingMember);
			// The membership check supplies the member object that sends the invite, which the
			// ownership check alone would not provide.
			EnsureThatMemberIsOwner(invitingMemberId);

			if (_members.ContainsKey(invitedPlayerId))
			{
				if (Log.IsDebugEnabled()) Log.D($"Attempt to invite player who already a lobby member (lobby_id={Id.Value},member_id={invitedPlayerId.Value})");
				return;
			}

			// The timestamp comes from the system UTC clock rather than the time provider, and the
			// invite does not advance the version.
			var createdAt = DateTime.UtcNow;
			var message = new LobbyInvitePlayerNotification(Id, invitingMember.Id, _lobbyData.CreateSnapshot(), createdAt);
			
			// The invite is delivered through the inviting member rather than NotifyMembers,
			// because the invited player is not in _members.
			invitingMember.NotifyPlayer(invitedPlayerId, new Notification(message));

			if (Log.IsDebugEnabled()) Log.D($"Player invited (lobby_id={Id.Value},member_id={invitingMember.Id.Value},player_id={invitedPlayerId.Value})");
		}

		private void SwitchOwnershipToRandomMember()
		{
			// This runs only while members remain, so ids is never empty.
			var ids = _members.Keys.ToArray();
			// The upper bound is exclusive. Example: with 3 remaining members, idx is 0, 1 or 2.
			var idx = _rnd.Next(0, ids.Length);
			var newOwnerId = ids[idx];
			OwnerId = newOwnerId;

			var version = IncLobbyVersion();
			// Every caller checks that the lobby is still open, so this always sends the current
			// member count.
			var message = new LobbyOwnerChangedNotification(Id, version, (_lobbyClosed) ? 0 : _members.Count, newOwnerId);
			NotifyMembers(message, NotifyAllMembers);

			if (Log.IsDebugEnabled()) Log.D($"Lobby owner changed (lobby_id={Id.Value},owner_id={OwnerId.Value})");
		}

		private Version IncLobbyVersion()
		{
			_lobbyVersion = _lobbyVersion.Next();
			return _lobbyVersion;
		}

		private bool EnsureMemberCanJoin(PlayerId memberId)
		{
			EnsureThatLobbyIsOpen(memberId);

			if (_members.ContainsKey(memberId)) return false;

			// Example: with a limit of 4 and 4 members present, the join throws
			// LOBBY_MAX_MEMBERS_REACHED.
			if (_members.Count >= _maxMembersCount)
			{
				Log.E($"Max members reached (lobby_id={Id.Value},member_id={memberId.Value},max_members_count={_maxMembersCount})");
				throw new MetaEngineException(ErrorCode.LOBBY_MAX_MEMBERS_REACHED, "Max members reached.");
			}
			return true;
		}

		private void EnsureThatLobbyIsOpen(PlayerId memberId)
		{
			if (!_lobbyClosed) return;
			Log.E($"Lobby closed (lobby_id={Id.Value},member_id={memberId.Value})");
			throw new MetaEngineException(ErrorCode.LOBBY_CLOSED, "Lobby closed.");
		}

		private void EnsureThatMemberIsOwner(PlayerId memberId)
		{
			if (OwnerId == memberId) return;
			Log.E($"Member is not an owner (lobby_id={Id.Value},member_id={memberId.Value})");
			throw new MetaEngineException(ErrorCode.MEMBER_IS_NOT_AN_OWNER, "Member is not an owner.");
		}

		private void EnsureThatMemberOfLobby(PlayerId memberId, out ILobbyMember member)
		{
			// On a hit the method returns with member set; on a miss it throws, so callers never
			// see a null member.
			if (_members.TryGetValue(memberId, out member)) return;
			Log.E($"Player is not a member of lobby (lobby_id={Id.Value},member_id={memberId.Value})");
			throw new MetaEngineException(ErrorCode.MEMBER_IS_NOT_AN_OWNER, "Player is not a member of lobby.");
		}

		private static Func<PlayerId, bool> NotifyAllExcept(PlayerId exceptMemberId)
		{
			// Returns a predicate that closes over the excluded id. It is used where the acting
			// player already knows about its own change.
			return memberId => memberId != exceptMemberId;
		}

		private void NotifyMembers<TMessage>(TMessage message, Func<PlayerId, bool> destination)
		{
			foreach (var member in _members.Values)
			{
				if (!destination(member.Id)) continue;
				// Each recipient gets its own Notification wrapper around the same message object.
				member.Notify(new Notification(message));
			}
		}
	}
}
