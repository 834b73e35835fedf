/*
 * Runs lobby RPCs in-process against a single LobbyLogic instance, with no network in between.
 * Requests arrive by two paths. The ITestKitLobbyExternalApi methods take an explicit player id
 * and build the same request DTOs a client would send. HandleRequest pattern-matches an incoming
 * request and uses the transport's authorized player id. Both paths end in private handlers that
 * call the logic and wrap its result in an RPC response. The lobby id field is shared state: a
 * create request may replace it, and the request builders read it back through the logic. Members
 * produced by TestKitLobbyMemberFactory forward notifications to the transport only for the
 * transport's authorized player.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Api.Protocol.Lobby;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Commons.Time;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Notifications;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Core.Lobby;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Meta.Engine.TestKit.Lobby
{
    /// <summary>
    /// Implements the external API and also serves as a request handler for the gateway transport.
    /// </summary>
    public class TestKitGatewayTransportLobby : ITestKitLobbyExternalApi
    {
        private readonly TestKitGatewayTransport _transport;
        /// <summary>
        /// Holds one lobby, so every operation on this instance acts on that single lobby.
        /// </summary>
        private readonly LobbyLogic _logic;
        /// <summary>
        /// This field is not readonly, because CreateLobby overwrites it when a request carries its
        /// own id.
        /// </summary>
        private LobbyId _lobbyId;
        
        public TestKitGatewayTransportLobby(TestKitGatewayTransport transport)
        {
            // Generated once per instance unless a create request names its own id. The id provider
            // passed to the logic returns the current value, and the request-building methods read
            // it back through _logic.LobbyId.
            _lobbyId = new LobbyId(Guid.NewGuid().ToString());
            _transport = transport;
            // The id provider is a closure, not a captured value, so a later change to _lobbyId is
            // visible to the logic without building a new one.
            _logic = new LobbyLogic(
                () => _lobbyId, new TestKitLobbyMemberFactory(transport), DefaultTimeProvider.Instance);
        }
        
        public void Create(PlayerId ownerId, Bundle lobbyData, Bundle ownerData, int membersLimit, LobbyId? lobbyId = null)
        {
            // The bundles are snapshotted and converted to DTOs so the call takes the same path as
            // a wire request. A null lobbyId maps to a null request id, which keeps the generated
            // one.
            var request = new LobbyCreateRpc.Request
            {
                LobbyId = lobbyId?.Value,
                LobbyData = ModelToDtoConverter.CreateBundleSnapshotDto(lobbyData.CreateSnapshot()),
                OwnerData = ModelToDtoConverter.CreateBundleSnapshotDto(ownerData.CreateSnapshot()),
                MembersLimit = membersLimit
            };
            // The response is discarded, and test code sees the outcome only through notifications
            // or later snapshots.
            CreateLobby(ownerId, request);
        }
        
        public void Join(PlayerId playerId, Bundle memberData)
        {
            var request = new LobbyJoinRpc.Request
            {
                LobbyId = _logic.LobbyId.Value,
                MemberData = ModelToDtoConverter.CreateBundleSnapshotDto(memberData.CreateSnapshot())
            };
            JoinLobby(playerId, request);
        }
        
        public void Leave(PlayerId playerId)
        {
            LeaveLobby(playerId);
        }
        
        public void Kick(PlayerId kickerId, PlayerId targetPlayerId)
        {
            var request = new LobbyKickRpc.Request
            {
                LobbyId = _logic.LobbyId.Value,
                MemberId = targetPlayerId.Value
            };
            KickFromLobby(kickerId, request);
        }
        
        public void SetLobbyData(PlayerId ownerId, IReadOnlyDictionary<BundleKey, BundleValue> valuesToSet)
        {
            // An empty dictionary still sends a request, with an empty DataEntries list.
            var request = new LobbySetDataRpc.Request
            {
                LobbyId = _logic.LobbyId.Value,
                DataEntries = new List<BundleEntryDto>()
            };
            foreach (var entry in valuesToSet)
            {
                var dto = ModelToDtoConverter.CreateBundleEntryDto(entry);
                request.DataEntries.Add(dto);
            }
            // Overload resolution picks the private handler, because the second argument is a
            // LobbySetDataRpc.Request and not a dictionary, so this call does not recurse.
            SetLobbyData(ownerId, request);
        }
        
        public void DeleteLobbyData(PlayerId ownerId, BundleKey key)
        {
            var request = new LobbyDeleteDataRpc.Request
            {
                LobbyId = _logic.LobbyId.Value,
                Key = ModelToDtoConverter.CreateBundleKeyDto(key)
            };
            // This resolves to the private overload that takes a LobbyDeleteDataRpc.Request.
            DeleteLobbyData(ownerId, request);
        }

        public void SetLobbyMemberData(PlayerId memberId, IReadOnlyDictionary<BundleKey, BundleValue> valuesToSet)
        {
            var request = new LobbySetMemberDataRpc.Request
            {
                LobbyId = _logic.LobbyId.Value,
                DataEntries = new List<BundleEntryDto>()
            };
            foreach (var entry in valuesToSet)
            {
                var dto = ModelToDtoConverter.CreateBundleEntryDto(entry);
                request.DataEntries.Add(dto);
            }
            SetMemberData(memberId, request);
        }

        public void DeleteLobbyMemberData(PlayerId memberId, BundleKey key)
        {
            var request = new LobbyDeleteMemberDataRpc.Request
            {
                LobbyId = _logic.LobbyId.Value,
                Key = ModelToDtoConverter.CreateBundleKeyDto(key)
            };
            DeleteMemberData(memberId, request);
        }
        
        public void InvitePlayer(PlayerId invitingId, PlayerId invitedId)
        {
            var request = new LobbyInvitePlayerRpc.Request
            {
                LobbyId = _logic.LobbyId.Value,
                PlayerId = invitedId.Value
            };
            InvitePlayerToLobby(invitingId, request);
        }

        /// <summary>
        /// Returns Some with the boxed response for the ten lobby request types. Any other type, or
        /// a null request, matches no case and yields None.
        /// </summary>
        public Maybe<object> HandleRequest<TRequest>(TRequest request)
        {
            switch (request)
            {
                case LobbyCreateRpc.Request r:
                    return Maybe.Some<object>(CreateLobby(GetAuthorizedPlayerId(), r));
                case LobbyJoinRpc.Request r:
                    return Maybe.Some<object>(JoinLobby(GetAuthorizedPlayerId(), r));
                // Only the request type matters here, and nothing in the leave request is read.
                case LobbyLeaveRpc.Request _:
                    return Maybe.Some<object>(LeaveLobby(GetAuthorizedPlayerId()));
                case LobbyKickRpc.Request r:
                    return Maybe.Some<object>(KickFromLobby(GetAuthorizedPlayerId(), r));
                case LobbySetDataRpc.Request r:
                    return Maybe.Some<object>(SetLobbyData(GetAuthorizedPlayerId(), r));
                case LobbyDeleteDataRpc.Request r:
                    return Maybe.Some<object>(DeleteLobbyData(GetAuthorizedPlayerId(), r));
                case LobbySetMemberDataRpc.Request r:
                    return Maybe.Some<object>(SetMemberData(GetAuthorizedPlayerId(), r));
                case LobbyDeleteMemberDataRpc.Request r:
                    return Maybe.Some<object>(DeleteMemberData(GetAuthorizedPlayerId(), r));
                case LobbySnapshotRpc.Request r:
                    return Maybe.Some<object>(GetSnapshot(GetAuthorizedPlayerId(), r));
                case LobbyInvitePlayerRpc.Request r:
                    return Maybe.Some<object>(InvitePlayerToLobby(GetAuthorizedPlayerId(), r));
            }
            return Maybe<object>.None;
        }
        
        private LobbyCreateRpc.Response CreateLobby(PlayerId playerId, LobbyCreateRpc.Request request)
        {
            // The id must be replaced before _logic.CreateLobby runs, because the logic reads it
            // through the provider closure. For example, a request id of "abc" sets _lobbyId to
            // LobbyId("abc"), and later Join and Kick requests carry "abc".
            if (request.LobbyId != null)
            {
                _lobbyId = new LobbyId(request.LobbyId);
            }
            var lobby = _logic.CreateLobby(playerId, request.LobbyData, request.OwnerData, request.MembersLimit);
            return new LobbyCreateRpc.Response {Lobby = lobby};
        }
        
        private LobbyJoinRpc.Response JoinLobby(PlayerId playerId, LobbyJoinRpc.Request request)
        {
            // Only MemberData is passed on, and the request's LobbyId is not read, so the join
            // targets the logic's one lobby whatever id the request names.
            var lobby = _logic.Join(playerId, request.MemberData);
            return new LobbyJoinRpc.Response {Lobby = lobby};
        }
        
        private LobbyLeaveRpc.Response LeaveLobby(PlayerId playerId)
        {
            var lobby = _logic.Leave(playerId);
            return new LobbyLeaveRpc.Response {Lobby = lobby};
        }
        
        private LobbyKickRpc.Response KickFromLobby(PlayerId playerId, LobbyKickRpc.Request request)
        {
            // The string member id is wrapped back into a PlayerId, the reverse of what Kick does
            // when building the request.
            var lobby = _logic.Kick(playerId, new PlayerId(request.MemberId));
            return new LobbyKickRpc.Response {Lobby = lobby};
        }
        
        private LobbySetDataRpc.Response SetLobbyData(PlayerId playerId, LobbySetDataRpc.Request request)
        {
            _logic.SetLobbyData(playerId, request.DataEntries);
            return new LobbySetDataRpc.Response();
        }
        
        private LobbyDeleteDataRpc.Response DeleteLobbyData(PlayerId playerId, LobbyDeleteDataRpc.Request request)
        {
            _logic.DeleteLobbyData(playerId, request.Key);
            return new LobbyDeleteDataRpc.Response();
        }
        
        private LobbySetMemberDataRpc.Response SetMemberData(PlayerId playerId, LobbySetMemberDataRpc.Request request)
        {
            _logic.SetLobbyMemberData(playerId, request.DataEntries);
            return new LobbySetMemberDataRpc.Response();
        }
        
        private LobbyDeleteMemberDataRpc.Response DeleteMemberData(PlayerId playerId, LobbyDeleteMemberDataRpc.Request request)
        {
            _logic.DeleteLobbyMemberData(playerId, request.Key);
            return new LobbyDeleteMemberDataRpc.Response();
        }
        
        private LobbySnapshotRpc.Response GetSnapshot(PlayerId playerId, LobbySnapshotRpc.Request request)
        {
            // A request without a version passes null and not a default Version, leaving it to the
            // logic to tell the two cases apart.
            var lobby = _logic.GetLobbySnapshot(
                playerId, 
                request.LobbyVersion.HasValue ? new Version(request.LobbyVersion.Value) : null);
            var response = new LobbySnapshotRpc.Response();
            // When the logic returns no snapshot, the response is still returned, with Lobby left
            // at its default.
            if (lobby.TryGet(out var snapshot))
            {
                response.Lobby = snapshot;
            }
            return response;
        }
        
        private LobbyInvitePlayerRpc.Response InvitePlayerToLobby(PlayerId playerId, LobbyInvitePlayerRpc.Request request)
        {
            _logic.InvitePlayer(playerId, new PlayerId(request.PlayerId));
            return new LobbyInvitePlayerRpc.Response();
        }
        
        /// <summary>
        /// This is read at call time, so requests through HandleRequest act as whichever player the
        /// transport holds as authorized at that moment.
        /// </summary>
        private PlayerId GetAuthorizedPlayerId()
        {
            return _transport.AuthorizedPlayerId;
        }
    }
    
    /// <summary>
    /// A lobby member that sends notifications back through the test transport instead of a real
    /// connection.
    /// </summary>
    public class TestKitLobbyMember : ILobbyMember
    {
        private static readonly ILog Log = LogManager.Create<TestKitLobbyMember>();

        private readonly TestKitGatewayTransport _transport;
        /// <summary>
        /// This flag is fixed at construction from the factory's comparison with the authorized
        /// player. Notify for any other member only logs.
        /// </summary>
        private bool _notificationsReceiver;
        
        public TestKitLobbyMember(PlayerId id, Bundle data, TestKitGatewayTransport transport, bool notificationsReceiver)
        {
            Id = id;
            Data = data;
            _transport = transport;
            _notificationsReceiver = notificationsReceiver;
            // JoinedAt uses the system UTC clock, not the time provider given to LobbyLogic, and
            // TimeInLobby is recomputed on every read.
            JoinedAt = DateTime.UtcNow;
        }

        public PlayerId Id { get; }
        public DateTime JoinedAt { get; }
        public TimeSpan TimeInLobby => DateTime.UtcNow - JoinedAt;

        public Bundle Data { get; }
        
        public void Notify(Notification notification)
        {
            // Every notification is logged, including ones that are not forwarded.
            Log.I($"Notify (player_id={Id.Value},message={notification.Message.GetType()})");
            if (_notificationsReceiver)
            {
                _transport.FireNotification<object>(notification.Message, DateTime.UtcNow);
            }
        }
        
        public void NotifyPlayer(PlayerId playerId, Notification notification)
        {
            Log.I($"NotifyPlayer (player_id={playerId.Value},message={notification.Message.GetType()})");
            // Unlike Notify, this check compares with the transport's authorized id on each call,
            // not with the flag captured at construction. If the authorized player changes after
            // the member is created, the two methods can disagree about whether to forward.
            if (_transport.AuthorizedPlayerId == playerId)
            {
                _transport.FireNotification<object>(notification.Message, DateTime.UtcNow);
            }
        }
    }
    
    public class TestKitLobbyMemberFactory : ILobbyMemberFactory
    {
        private readonly TestKitGatewayTransport _transport;
        
        public TestKitLobbyMemberFactory(TestKitGatewayTransport transport)
        {
            _transport = transport;
        }

        public ILobbyMember CreateLobbyMember(PlayerId id, Bundle data)
        {
            // The receiver flag is decided once, here. Only the member whose id equals the
            // authorized id at creation gets true, so at most one member of a lobby made through
            // this factory has it, as long as the authorized id stays the same.
            return new TestKitLobbyMember(id, data, _transport, _transport.AuthorizedPlayerId == id);
        }
    }
}
