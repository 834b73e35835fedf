using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Jas.Client;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.Lobby
{
    [Collection("Unity engine state")]
    public class SquadTests
    {
        private readonly PlayerId _friend = new PlayerId("friend");
        private LobbyClient _client;
        private SquadManager _squads;

        /// <summary>
        /// Signs in, the friend known to the gateway, and builds the SquadManager as
        /// InitializeMetaClientState.BindSquadManager does.
        /// </summary>
        private async Task<PlayerId> SignIn()
        {
            _client = await LobbyClient.SignIn();
            _client.Transport.SetExternalPlayerPublicProfile(_friend, "Friend", true, new Bundle());
            var settings = Resources.Load<SquadsSettings>("Settings/SquadsSettings");
            _squads = new SquadManager(_client.GatewayClient, _client.LowLevelPlayerManager, _client.MainThread,
                new MainThreadActionsQueue(_client.MainThread), DefaultWaitTimeResolverFactory.Instance, settings.IncomeInviteTimeout,
                settings.OutcomeInviteTimeout, settings.CheckSquadPeriod, settings.GoToMatchMakingQueueTimeout);
            return _client.PlayerManager.PlayerState.Id;
        }

        /// <summary>
        /// C17: a friend's squad invite arrives with the friend's name; the player joins, takes the
        /// lead when the friend leaves, and leaves the squad.
        /// </summary>
        [Fact]
        public async Task InvitedPlayerJoinsTakesTheLeadAndLeaves()
        {
            var me = await SignIn();
            SquadInviteIncome invite = null;
            PlayerId? newOwner = null;
            _squads.OnIncomeInviteReceived += received => invite = received;
            _squads.OnSquadOwnerChanged += (owner, _) => newOwner = owner;

            _client.Transport.LobbyExternalApi.Create(_friend, new Bundle(), new Bundle(), 3);
            _client.Transport.LobbyExternalApi.InvitePlayer(_friend, me);
            await _client.Frames(() => invite != null);
            Assert.Equal("Friend", invite.InvitingPlayerName);

            var squad = await _client.Run(_squads.AcceptInvite(invite));
            Assert.Equal(2, squad.GetSquadMembers().Count);
            Assert.Equal(_friend, squad.OwnerId);

            _client.Transport.LobbyExternalApi.Leave(_friend);
            await _client.Frames(() => newOwner == me);
            Assert.Equal(1, squad.GetSquadMembers().Count);

            await _client.Run(_squads.LeaveSquad().ContinueWith(_ => true));
            Assert.False(_squads.TryGetCurrentSquad(out _));
        }

        /// <summary>
        /// In the lobby, the leader's start of matchmaking reaches a member as squad data: the
        /// member's client goes to matchmaking for the same squad (its id and member count), as
        /// SquadStartMatchMakingBehaviour hands it to GoToMatchController.
        /// </summary>
        [Fact]
        public async Task MemberInTheLobbyFollowsTheLeaderIntoMatchMaking()
        {
            using var app = await LobbyApp.StartToLobby();
            var squads = app.Di.Resolve<ISquadManager>();
            app.Transport.SetExternalPlayerPublicProfile(_friend, "Friend", true, new Bundle());
            app.Transport.LobbyExternalApi.Create(_friend, new Bundle(), new Bundle(), 3);
            app.Transport.LobbyExternalApi.InvitePlayer(_friend, app.PlayerManager.PlayerState.Id);
            var invites = new List<SquadInviteIncome>();
            await app.Frames(() => { squads.GetIncomeInvitesTo(ref invites); return invites.Count == 1; });
            var joined = squads.AcceptInvite(invites[0]);
            await app.Frames(() => joined.IsCompleted);
            Assert.True(squads.TryGetCurrentSquad(out var squad));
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
        }
    }
}
