/*
 * Drives the lobby through the client's LobbyApi, with the test gateway's LobbyExternalApi acting
 * as a second player, friend. Each test signs in and subscribes handlers that append every
 * notification to one list, then checks their types and order by index, so the order of calls
 * matters. Together the tests cover create, join, member and lobby data, versioned fetch, kick,
 * leave, invites and the passing of ownership.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Lobby;
using Xunit;

namespace TalvitecMetaEngineClient.Tests
{
    /// <summary>
    /// The lobby through LobbyApi over the test gateway, whose external API plays the
    /// other member.
    /// </summary>
    public class LobbyApiTests
    {
        /// <summary>
        /// Member and lobby data keys; the casts turn plain strings into bundle keys.
        /// </summary>
        private static readonly BundleKey Ready = (BundleKey)"ready";
        private static readonly BundleKey Mode = (BundleKey)"mode";
        /// <summary>
        /// The id under which the external API acts.
        /// </summary>
        private readonly PlayerId _friend = new PlayerId("friend");

        /// <summary>
        /// Authenticates with a newly generated internal factor and returns the resulting player
        /// id.
        /// </summary>
        private static async Task<PlayerId> SignIn(TestGateway gateway) =>
            (await gateway.Player.Auth(new AuthFactors(new IAuthFactor[] { InternalAuthFactor.Generate() }))).Id;

        /// <summary>
        /// Wraps one key and value as the dictionary the data setters take.
        /// </summary>
        private static Dictionary<BundleKey, BundleValue> Values(BundleKey key, BundleValue value) => new() { [key] = value };

        [Fact]
        public async Task Create_join_member_data_kick_and_leave_with_notifications()
        {
            using var gateway = new TestGateway();
            var me = await SignIn(gateway);
            var lobby = gateway.Client.Lobby;
            var others = gateway.Transport.LobbyExternalApi;
            var received = new List<object>();
            lobby.OnMemberJoined += n => received.Add(n);
            lobby.OnMemberDataChanged += n => received.Add(n);
            lobby.OnMemberLeave += n => received.Add(n);

            // The lobby allows 2 members, owner included.
            var created = await lobby.Create(new Bundle { [Mode] = (BundleValue)"duel" }, new Bundle(), 2);
            Assert.Equal(me, created.Value.OwnerId);
            Assert.Equal("duel", created.Value.Data.Get(Mode).AsString());

            others.Join(_friend, new Bundle { [Ready] = (BundleValue)false });
            others.SetLobbyMemberData(_friend, Values(Ready, (BundleValue)true));
            // This player's own change is not notified back, so only the friend's join and data
            // change arrive, as the count of 2 checks.
            await lobby.SetLobbyMemberData(created.Value.Id, Values(Ready, (BundleValue)true));

            var joined = Assert.IsType<LobbyMemberJoinedNotification>(received[0]);
            Assert.Equal(_friend, joined.MemberId);
            Assert.Equal(2, joined.LobbyMembersCount);
            var friendData = Assert.IsType<LobbyMemberDataChangedNotification>(received[1]);
            Assert.True(friendData.MemberData.Get(Ready).AsBool());
            Assert.Equal(2, received.Count);

            Assert.True((await lobby.GetLobby(created.Value.Id)).TryGet(out var current));
            Assert.All(current.Value.Members, m => Assert.True(m.Data.Get(Ready).AsBool()));
            // Passing the version just read returns nothing, since the lobby has not changed
            // since.
            Assert.False((await lobby.GetLobby(created.Value.Id, Maybe.Some(current.Version))).TryGet(out _));

            // Kicking the friend leaves only the owner and adds the friend's leave as the third
            // notification.
            var afterKick = await lobby.Kick(created.Value.Id, _friend);
            Assert.Equal(new[] { me }, afterKick.Value.Members.Select(m => m.Id));
            Assert.Equal(_friend, Assert.IsType<LobbyMemberLeaveNotification>(received[2]).MemberId);

            var afterLeave = await lobby.Leave(created.Value.Id);
            // Once the last member leaves, no members remain.
            Assert.Empty(afterLeave.Value.Members);
        }

        [Fact]
        public async Task Invited_player_joins_is_told_of_its_kick_and_takes_over_when_the_owner_leaves()
        {
            using var gateway = new TestGateway();
            var me = await SignIn(gateway);
            var lobby = gateway.Client.Lobby;
            var others = gateway.Transport.LobbyExternalApi;
            var received = new List<object>();
            lobby.OnLobbyInviteReceived += n => received.Add(n);
            lobby.OnLobbyDataChanged += n => received.Add(n);
            lobby.OnMemberLeave += n => received.Add(n);
            lobby.OnLobbyOwnerChanged += n => received.Add(n);

            // The friend's lobby allows 4 members.
            others.Create(_friend, new Bundle { [Mode] = (BundleValue)"duel" }, new Bundle(), 4);
            others.InvitePlayer(_friend, me);
            var invite = Assert.IsType<LobbyInvitePlayerNotification>(Assert.Single(received));
            Assert.Equal(_friend, invite.MemberId);

            var joined = await lobby.Join(invite.LobbyId, new Bundle { [Ready] = (BundleValue)true });
            // Members are listed in join order, owner first.
            Assert.Equal(new[] { _friend, me }, joined.Value.Members.Select(m => m.Id));
            // Only the owner may kick, so this member's attempt fails with MEMBER_IS_NOT_AN_OWNER.
            var error = await Assert.ThrowsAsync<MetaEngineException>(() => lobby.Kick(invite.LobbyId, _friend));
            Assert.Equal(ErrorCode.MEMBER_IS_NOT_AN_OWNER, error.ErrorCode);

            // Being kicked arrives as this player's own leave notification; it then joins again.
            others.Kick(_friend, me);
            Assert.Equal(me, Assert.IsType<LobbyMemberLeaveNotification>(received[1]).MemberId);
            await lobby.Join(invite.LobbyId, new Bundle());

            others.SetLobbyData(_friend, Values(Mode, (BundleValue)"squad"));
            // When the owner leaves, the remaining member becomes owner, announced after the data
            // change and the leave.
            others.Leave(_friend);

            Assert.Equal("squad", Assert.IsType<LobbyDataChangedNotification>(received[2]).LobbyData.Get(Mode).AsString());
            Assert.Equal(_friend, Assert.IsType<LobbyMemberLeaveNotification>(received[3]).MemberId);
            Assert.Equal(me, Assert.IsType<LobbyOwnerChangedNotification>(received[4]).OwnerId);
        }

        [Fact]
        public async Task The_member_left_takes_over_when_the_owner_kicks_itself()
        {
            using var gateway = new TestGateway();
            var me = await SignIn(gateway);
            var lobby = gateway.Client.Lobby;
            var others = gateway.Transport.LobbyExternalApi;
            var received = new List<object>();
            lobby.OnLobbyInviteReceived += n => received.Add(n);
            lobby.OnLobbyOwnerChanged += n => received.Add(n);

            others.Create(_friend, new Bundle(), new Bundle(), 4);
            others.InvitePlayer(_friend, me);
            var invite = Assert.IsType<LobbyInvitePlayerNotification>(Assert.Single(received));
            await lobby.Join(invite.LobbyId, new Bundle());

            // Kicking itself removes the owner, so ownership passes to the only other member.
            others.Kick(_friend, _friend);

            Assert.Equal(me, Assert.IsType<LobbyOwnerChangedNotification>(received[1]).OwnerId);
            // Setting lobby data now succeeds, which shows this player holds ownership.
            await lobby.SetLobbyData(invite.LobbyId, Values(Mode, (BundleValue)"squad"));
        }
    }
}
