using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Jas.Client;
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Xunit;

namespace TalvitecJas.Tests.Lobby
{
    [Collection("Unity engine state")]
    public class SquadTests
    {
        private readonly PlayerId _friend = new PlayerId("friend");

        /// <summary>
        /// In the lobby: a friend's squad invite arrives with the friend's name and the player joins;
        /// the leader's start of matchmaking reaches the member as squad data: the member's client goes to
        /// matchmaking for the same squad (its id and member count), as SquadStartMatchMakingBehaviour hands
        /// it to GoToMatchController. The player takes the lead when the friend leaves, and leaves the squad.
        /// </summary>
        [Fact]
        public async Task MemberInTheLobbyFollowsTheLeaderIntoMatchMaking()
        {
            using var app = await LobbyApp.StartToLobby();
            var (squads, squad) = await JoinFriendsSquad(app);
            var me = app.PlayerManager.PlayerState.Id;
            PlayerId? newOwner = null;
            squads.OnSquadOwnerChanged += (owner, _) => newOwner = owner;
            Assert.Equal(2, squad.GetSquadMembers().Count);
            Assert.Equal(_friend, squad.OwnerId);
            var battle = squad.BattlesCount;
            GameRoomInfo.RoomId = null;

            app.Transport.LobbyExternalApi.SetLobbyData(_friend, new Dictionary<BundleKey, BundleValue>
            {
                { SquadMemberDataKey.SquadReadyToBattleNumber, battle },
                { SquadMemberDataKey.SquadReadyToBattleTime, DateTime.UtcNow },
            });
            await app.Frames(() => GameRoomInfo.RoomId != null);

            Assert.True(GameRoomInfo.SquadGoToBattleRequest.TryGet(out var request));
            Assert.Equal($"{squad.Id}_{battle}", request.SquadId);
            Assert.Equal(2, request.SquadMembersCount);

            app.Transport.LobbyExternalApi.Leave(_friend);
            await app.Frames(() => newOwner == me);
            Assert.Equal(1, squad.GetSquadMembers().Count);
            var left = squads.LeaveSquad();
            await app.Frames(() => left.IsCompleted);
            Assert.False(squads.TryGetCurrentSquad(out _));
        }

        /// <summary>
        /// A member kicked by the leader is told of its own removal and forgets the squad, so its panel holds only
        /// itself, and it neither polls nor leaves the old squad any more.
        /// </summary>
        [Fact]
        public async Task KickedMemberForgetsTheSquad()
        {
            using var app = await LobbyApp.StartToLobby();
            var (squads, _) = await JoinFriendsSquad(app);

            app.Transport.LobbyExternalApi.Kick(_friend, app.PlayerManager.PlayerState.Id);
            await app.Frames(() => !squads.TryGetCurrentSquad(out _));
        }

        /// <summary>
        /// A squad not yet sent to matchmaking has no enqueued battle in its data; the member's periodical check (its
        /// own ready mark leaves its version behind) still takes the squad's snapshot and catches up.
        /// </summary>
        [Fact]
        public async Task MemberCatchesUpWithASquadNotYetEnqueued()
        {
            using var app = await LobbyApp.StartToLobby();
            var (squads, squad) = await JoinFriendsSquad(app);
            var ready = squads.SetIsReadyToBattle(true);
            await app.Frames(() => ready.IsCompleted);
            var behind = squad.Version;

            await app.Frames(() => squad.Version > behind);
        }

        /// <summary>
        /// With the meta connection lost and the server out of reach, a squad operation fails with the connection's
        /// error instead of waiting for ever.
        /// </summary>
        [Fact]
        public async Task SquadOperationFailsWhenTheConnectionCannotComeBack()
        {
            using var app = await LobbyApp.StartToLobby();
            var squads = app.Di.Resolve<ISquadManager>();
            app.Options.ConnectionException = Maybe.Some<Exception>(new MetaEngineException("Connection refused"));
            app.Transport.Disconnect();

            var created = squads.CreateSquad();
            await app.Frames(() => created.IsCompleted);

            Assert.Equal("Connection refused", created.Exception?.InnerException?.Message);
        }

        /// <summary>
        /// The friend's squad invite arrives with the friend's name, and the player joins that squad. The player is first
        /// placed in a league division: until then squads are locked and the lobby declines every invite at once.
        /// </summary>
        private async Task<(ISquadManager, Squad)> JoinFriendsSquad(LobbyApp app)
        {
            var squads = app.Di.Resolve<ISquadManager>();
            await app.Run(app.PlayerManager.ExecuteCommand(new LeaguesApplyMarksCheatCommand { MarksCount = 2 }));
            app.Transport.SetExternalPlayerPublicProfile(_friend, "Friend", true, new Bundle());
            app.Transport.LobbyExternalApi.Create(_friend, new Bundle(), new Bundle(), 3);
            app.Transport.LobbyExternalApi.InvitePlayer(_friend, app.PlayerManager.PlayerState.Id);
            var invites = new List<SquadInviteIncome>();
            await app.Frames(() => { squads.GetIncomeInvitesTo(ref invites); return invites.Count == 1; });
            Assert.Equal("Friend", invites[0].InvitingPlayerName);
            var joined = squads.AcceptInvite(invites[0]);
            await app.Frames(() => joined.IsCompleted);
            Assert.True(squads.TryGetCurrentSquad(out var squad));
            return (squads, squad);
        }
    }
}
