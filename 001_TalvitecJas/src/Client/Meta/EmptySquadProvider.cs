/*
 * Supplies a placeholder squad that holds only the local player, built from the player manager's
 * current state. It is rebuilt on each player-name change, so its single member's name stays
 * current. Dispose drops the subscription and clears the squad.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Lobby;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Jas.Client.Meta
{
    public sealed class EmptySquadProvider : IDisposable
    {
        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly SquadsSettings         _squadsSettings;

        public ISquad EmptySquad { get; private set; } = null;

        public EmptySquadProvider(
            IPlayerManagerHighLevel playerManager,
            SquadsSettings         squadsSettings)
        {
            _playerManager = playerManager;
            _squadsSettings = squadsSettings;
            
            // Built before subscribing, so EmptySquad is already set when the constructor returns.
            CreateSquad();
            _playerManager.OnPlayerNameChanged.AddSubscription(OnNickChanged);
        }

        private void CreateSquad()
        {
            var player = _playerManager.PlayerState;
            var members = new ISquadMember[]
            {
                new FakeSquadMember(player),
            };

            EmptySquad = new FakeSquad(player.Id, _squadsSettings.MaxMembers, members);
        }

        private void OnNickChanged(object sender, Core.EventsSystem.Args.GameEventArgs args)
        {
            // Replaces the whole squad because the member objects are immutable; anyone holding
            // the old instance keeps the old name.
            CreateSquad();
        }

        public void Dispose()
        {
            _playerManager.OnPlayerNameChanged.RemoveSubscription(OnNickChanged);
            // After Dispose, EmptySquad reads null and name changes no longer rebuild it.
            EmptySquad = null;
        }

        private sealed class FakeSquadMember : ISquadMember
        {
            public PlayerId PlayerId { get; }
            public string   PlayerName { get; }
            public bool     IsReadyToBattle { get; }

            private FakeSquadMember(PlayerId playerId, string playerName, bool isReadyToBattle)
            {
                PlayerId = playerId;
                PlayerName = playerName;
                IsReadyToBattle = isReadyToBattle;
            }

            /// <summary>
            /// Takes the id and name from the player and always reports the member as not ready for
            /// battle.
            /// </summary>
            public FakeSquadMember(JasPlayer player) :
                this(player.Id, player.Name, false)
            {
            }
        }

        private sealed class FakeSquad : ISquad
        {
            public LobbyId Id { get; }
            public Version Version => default;

            public PlayerId OwnerId { get; }
            public int MaxMembersCount { get; }
            private readonly ISquadMember[] _members;

            public FakeSquad(PlayerId owner, int maxMembersCount, ISquadMember[] members)
            {
                // Every placeholder squad shares this fixed id and a default Version, so two
                // instances can't be told apart by id.
                Id = new LobbyId(nameof(FakeSquad));
                _members = members;
                OwnerId = owner;
                MaxMembersCount = maxMembersCount;
            }
            
            /// <summary>
            /// Reuses the caller's dictionary, allocating one only when it is null, and leaves it
            /// empty because the placeholder has no outgoing invites.
            /// </summary>
            public void GetOutcomeInvitesTo(ref Dictionary<PlayerId, SquadInviteOutcome> outInvites)
            {
                outInvites ??= new Dictionary<PlayerId, SquadInviteOutcome>();
                outInvites.Clear();
            }

            public void GetMembersTo(ref Dictionary<PlayerId, ISquadMember> outSquadMembers)
            {
                // Same reuse pattern. Add throws on a repeated PlayerId, which can't occur with
                // the single member CreateSquad passes.
                outSquadMembers ??= new Dictionary<PlayerId, ISquadMember>();
                outSquadMembers.Clear();
                
                foreach (var member in _members)
                    outSquadMembers.Add(member.PlayerId, member);
            }
        }
    }
}
