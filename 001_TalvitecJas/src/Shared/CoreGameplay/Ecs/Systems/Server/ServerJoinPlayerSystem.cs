/*
 * Handles join requests on the server. A request is first checked against the contexts' checksum.
 * The first accepted request also registers every matchmade bot. The player's name, team, drop
 * team and bot status are then taken from the matchmaking list or, failing that, from the request
 * itself. The result either creates a new player actor or attaches the peer to an existing one.
 * New actors get a name, a replicated drop-team entity, and either bot components or an attached
 * peer with a join response. Each new actor also raises a player-joined event carrying the room's
 * player count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.Core.Commons;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server {
    public class ServerJoinPlayerSystem : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, JoinRequest> {
        private readonly Room _room;
        private readonly JasGameConfig _gameConfig;
        private readonly Contexts _contexts;
        private readonly GameId _gameId;
        private readonly IActorsManager _actorsManager;
        private readonly ITeamManager _teamManager;
        private readonly bool _allowToJoinUnknownPlayers;
        private readonly bool _allowCheats;
        private readonly IAiBrainResolver _aiBrainResolver;
        /// <summary>
        /// Keyed by PlayerId, so ToDictionary throws in the constructor if the matchmaking list
        /// holds the same PlayerId twice.
        /// </summary>
        private readonly Dictionary<PlayerId, MatchedPlayer> _matchedPlayers;
        /// <summary>
        /// Set by RegisterMatchedBots so matched bots are created once, on the first join request
        /// that passes the checksum, and never again.
        /// </summary>
        private bool _isMatchedPlayersRegistered;

        public ServerJoinPlayerSystem(Room room,
                                      JasGameConfig gameConfig,
                                      Contexts contexts,
                                      MatchedPlayer[] matchedPlayers,
                                      IActorsManager actorsManager,
                                      ITeamManager teamManager,
                                      IAiBrainResolver aiBrainResolver,
                                      bool allowToJoinUnknownPlayers,
                                      bool allowCheats)
                : base(contexts) {
            _room = room;
            _gameConfig = gameConfig;
            _contexts = contexts;
            _matchedPlayers = matchedPlayers
                    .ToDictionary(a => a.PlayerId);
            // Read once at construction and reused for log lines and for the GameId in every
            // success response.
            _gameId = contexts.server.game.id;
            _actorsManager = actorsManager;
            _aiBrainResolver = aiBrainResolver;
            _teamManager = teamManager;
            _allowToJoinUnknownPlayers = allowToJoinUnknownPlayers;
            _allowCheats = allowCheats;
        }

        [UsedImplicitly]
        protected override void Handle(PlayerId playerId, INetworkPeer peer, JoinRequest message) {
            // A failed checksum sends an error and returns before bots are registered, so a
            // rejected first request does not trigger bot creation.
            if (!CheckCheckSum(peer, message)) {
                return;
            }

            // Matched bots have no peer of their own, so they are created here, piggybacking on
            // the first real join rather than joining themselves.
            RegisterMatchedBots();

            (string playerName, Team playerTeam, MatchedPlayerDropTeam playerDropTeam, Maybe<BotDescription> bot,
                    bool isScenario) players;
            // A request flagged as a bot always takes the else branch, even when the sender's id
            // is in the matchmaking list.
            if (_matchedPlayers.TryGetValue(playerId, out var matchedPlayer) && !message.Bot) {
                var matchedPlayerData = matchedPlayer.MatchedPlayerData;
                // The team string "a" maps to Team.A and every other value, including null, maps
                // to Team.B; matched players are never scenario players.
                players = (
                        matchedPlayerData.PlayerName,
                        matchedPlayerData.PlayerTeam == "a" ? Team.A : Team.B,
                        matchedPlayer.MatchedPlayerData.DropTeam,
                        CreateBotDescription(matchedPlayerData),
                        false
                );
            } else {
                Team playerTeam;
                if (message.Bot) {
                    // For bot requests the actor's id comes from the message, not from the sending
                    // connection, so one peer can add bots under ids it chooses.
                    playerId = new PlayerId(message.PlayerId);
                    // An explicit TeamId in the message wins; without one, the team manager
                    // assigns the team for that id.
                    playerTeam = message.TeamId.Map(a => new Team(a)).GetOrElse(() => _teamManager.GetPlayerTeam(playerId));
                } else {
                    playerTeam = _teamManager.GetPlayerTeam(playerId);

                }
                var playerDropTeamFetched = _gameConfig.BotsDropTeams.DropTeamsByName.TryGetValue(message.DropTeam, out var playerDropTeamOut);
                // With cheats allowed, the result of the BotsDropTeams lookup is discarded and the
                // drop team comes only from PredefinedDropTeams.
                if (_allowCheats) {
                    playerDropTeamFetched = _gameConfig.PredefinedDropTeams.TryGetValue(message.DropTeam, out var dropTeam);
                    playerDropTeamOut = dropTeam?.DropTeam;
                }

                // If the chosen lookup misses, the peer gets an error and nothing is registered.
                if (!playerDropTeamFetched) {
                    SendJoinError(peer, $"Bot drop team not configured (drop_team_id={message.DropTeam})");
                    return;
                }

                // A null, empty or whitespace name falls back to the player id's value; bots carry
                // the requested drop team name in their description.
                players = (
                        string.IsNullOrWhiteSpace(message.PlayerName) ? playerId.Value : message.PlayerName,
                        playerTeam,
                        playerDropTeamOut,
                        message.Bot ? new BotDescription(message.DropTeam.Some()).Some() : Maybe<BotDescription>.None,
                        message.Scenario
                );
            }

            // The peer is always passed as Some here; only RegisterMatchedPlayer passes None.
            RegisterPlayer(playerId, players.playerName, players.playerDropTeam, players.playerTeam, peer.Some(), players.bot, players.isScenario);
        }

        /// <summary>
        /// Humans yield None; a bot keeps the drop team name from its matchmaking data, which later
        /// becomes the Bot component's value.
        /// </summary>
        private static Maybe<BotDescription> CreateBotDescription(MatchedPlayerData playerData) {
            if (playerData.IsBot) {
                return Maybe<BotDescription>.Some(new BotDescription(playerData.DropTeamName));
            }

            return Maybe<BotDescription>.None;
        }

        /// <summary>
        /// Bot requests skip the check entirely; all others must match GetContextsCheckSum exactly
        /// or receive a WRONG_CHECK_SUM error.
        /// </summary>
        private bool CheckCheckSum(INetworkPeer peer, JoinRequest message) {
            if (message.Bot) {
                return true;
            }

            if (_contexts.GetContextsCheckSum() == message.CheckSum) {
                return true;
            }

            SendJoinError(peer, "WRONG_CHECK_SUM");

            return false;
        }

        private void RegisterMatchedBots() {
            if (_isMatchedPlayersRegistered) {
                return;
            }

            var matchedBots = _matchedPlayers.Values
                    .Where(matchedPlayer => matchedPlayer.MatchedPlayerData.IsBot);
            foreach (var matchedBot in matchedBots) {
                RegisterMatchedPlayer(matchedBot);
            }

            _isMatchedPlayersRegistered = true;
        }

        /// <summary>
        /// Uses the same "a"/other team mapping as Handle, passes no peer and never marks the
        /// player as scenario.
        /// </summary>
        private void RegisterMatchedPlayer(MatchedPlayer matchedPlayer) {
            var playerId = matchedPlayer.PlayerId;
            var matchedPlayerData = matchedPlayer.MatchedPlayerData;
            var playerTeam = matchedPlayerData.PlayerTeam == "a" ? Team.A : Team.B;
            var bot = CreateBotDescription(matchedPlayerData);
            
            RegisterPlayer(playerId, matchedPlayerData.PlayerName, matchedPlayerData.DropTeam, playerTeam, Maybe<INetworkPeer>.None, bot, false);
        }


        /// <summary>
        /// An existing entity with this player identity means a reconnect or a duplicate join;
        /// otherwise a new actor is created.
        /// </summary>
        private void RegisterPlayer(PlayerId playerId, string playerName, MatchedPlayerDropTeam playerDropTeam, Team playerTeam, Maybe<INetworkPeer> peerOpt, Maybe<BotDescription> bot, bool isScenario) {
            var playerEntity = Context.GetEntityWithSrvPlayerIdentity(playerId);
            if (playerEntity != null) {
                HandleAlreadyRegisteredPlayer(playerId, playerEntity, peerOpt, bot);
            } else {
                RegisterNewPlayer(playerId, playerName, playerDropTeam, playerTeam, peerOpt, bot, isScenario);
            }
        }

        private void HandleAlreadyRegisteredPlayer(PlayerId playerId, ServerEntity playerEntity, Maybe<INetworkPeer> peerOpt, Maybe<BotDescription> bot) {
            // A repeated bot join only logs a warning and leaves the existing actor untouched.
            if (bot.HasValue) {
                Log.Warn($"Bot already joined (player_id={playerId.Value})");
                return;
            }

            
            var actor = playerEntity.AsSrvActor(_contexts);
            if (!peerOpt.TryGet(out var peer)) {
                return;
            }

            // GetOrAdd starts the counter at 0 when missing. For example, a human created with a
            // count of 1 reads 2 after the first reconnect.
            var connectionsCount = EntityUtils.GetOrAdd<ConnectionsCountComponent>(
                    actor.Entity,
                    a => a.value = 0
            );
            connectionsCount.value++;

            // The peer is attached before the response is sent, so the actor id in the response
            // belongs to the actor now bound to this peer.
            actor.AttachPeer(peer);
            SendJoinResponse(peer, actor);
            Log.Debug("Player reconnected to game (" +
                      $"game_id={_gameId}," +
                      $"player_id={playerId}," +
                      $"actor_id={actor.GetActorId()}," +
                      $"connection_number={connectionsCount.value})");

        }

        private void RegisterNewPlayer(PlayerId playerId, string playerName, MatchedPlayerDropTeam playerDropTeam, Team playerTeam, Maybe<INetworkPeer> peerOpt, Maybe<BotDescription> botOpt, bool isScenario) {
            // The unknown-player rule applies only when a peer is present. Matched bots, passed
            // without one, are never rejected, but unknown bot requests sent over a peer are.
            if (peerOpt.TryGet(out var peer) && !_allowToJoinUnknownPlayers && !_matchedPlayers.ContainsKey(playerId)) {
                peer.Disconnect("Room does not allow to join unknown players.");
                Log.Error($"Unknown player attempt join to game (game_id={_gameId},player_id={playerId})");
                return;
            }

            var actor = _actorsManager.CreatePlayerActor(playerId, playerTeam);
            actor.Entity.AddPlayerName(playerName);
            RegisterPlayerDropTeam(playerId, playerName, actor, playerDropTeam);

            // Bots get an AI brain only if the resolver returns one. They receive no peer and no
            // join response, even when requested over a connection.
            if (botOpt.TryGet(out var bot)) {
                if (_aiBrainResolver.ResolverAiBrain().TryGet(out var aiBrainId)) {
                    actor.Entity.AddAiBrain(aiBrainId);
                }

                actor.Entity.AddBot(bot.DropTeamName);
                actor.Entity.isBotCharacterSpawner = true;
            } else if (peerOpt.TryGet(out peer)) {
                actor.AttachPeer(peer);
                // A fresh human actor starts at one connection; reconnects in
                // HandleAlreadyRegisteredPlayer increment from there.
                actor.Entity.AddConnectionsCount(1);
                SendJoinResponse(peer, actor);
            }

            // Scenario actors are flagged so the server does not auto-spawn their characters via
            // AI.
            if (isScenario) {
                actor.Entity.isAiPreventAutoSpawnOnServer = true;
            }
            
            // Bots count as joined players too, so the count in the event includes them.
            var playersCount = _room.PlayerJoined();
            _contexts.events.CreateEntity().AddPlayerJoinedEvent(playerId, actor.GetActorId(), playersCount);

            if (Log.IsDebugEnabled()) {
                Log.Debug("Player registered in game (" +
                          $"game_id={_gameId}," +
                          $"player_id={playerId}," +
                          $"actor_id={actor.GetActorId()}," +
                          $"players_count={playersCount})");
            }
        }

        /// <summary>
        /// Each call creates a new replicated drop-team entity owned by the actor. Members are set,
        /// and dumped, only if the actor has none yet.
        /// </summary>
        private void RegisterPlayerDropTeam(PlayerId playerId, string playerName, SrvActor actor, MatchedPlayerDropTeam dropTeam) {
            var dropTeamEntity = Context.CreateEntity();
            dropTeamEntity.isDropTeam = true;
            dropTeamEntity.AddOwnerId(actor.GetActorId());
            dropTeamEntity.AddReplication();

            if (!actor.HasDropTeamMembers(Context)) {
                actor.SetDropTeamMembers(Context, dropTeam);

                DumpPlayerDropTeam(playerId, playerName, dropTeam);
            }
        }

        /// <summary>
        /// With debug logging off, only a one-line info message is written. With it on, every
        /// character slot and its weapon slots are listed with ids and progress levels.
        /// </summary>
        private void DumpPlayerDropTeam(PlayerId playerId, string playerName, MatchedPlayerDropTeam dropTeam) {
            if (!Log.IsDebugEnabled()) {
                Log.Info($"Player drop team is set (player_id={playerId},player_name={playerName})");
                return;
            }

            var sb = new StringBuilder();
            sb.AppendLine($"Player drop team is set (player_id={playerId},player_name={playerName}):");
            foreach (var (slot, character) in dropTeam.Members) {
                sb.AppendLine($"  [{slot.Number}] character (" +
                              $"id={character.Character.Id.Value}," +
                              $"level={character.Character.GetProgressLevel()})");
                foreach (var (weaponSlot, weapon) in character.Weapons) {
                    sb.AppendLine($"     [{weaponSlot.Number}] weapon (" +
                                  $"id={weapon.Id.Value}," +
                                  $"level={weapon.GetProgressLevel()})");
                }
            }

            Log.Debug(sb.ToString());
        }

        /// <summary>
        /// Both pooled messages are taken with Get and recycled right after SendReliable, outer
        /// response first.
        /// </summary>
        private void SendJoinResponse(INetworkPeer peer, SrvActor actor) {
            var successJoinResponse = SuccessJoinResponse.Get();
            successJoinResponse.GameId = _gameId.Value;
            // The actor id is narrowed to uint for the wire message.
            successJoinResponse.ActorId = (uint) actor.GetActorId().Value;
            var joinResponse = JoinResponse.Get();
            joinResponse.Success = successJoinResponse.Some();
            peer.SendReliable(joinResponse);
            joinResponse.Recycle();
            successJoinResponse.Recycle();
        }

        private void SendJoinError(INetworkPeer peer, string message) {
            var errorResponse = ErrorResponse.Get();
            errorResponse.Message = message;
            var joinResponse = JoinResponse.Get();
            joinResponse.Error = errorResponse.Some();
            peer.SendReliable(joinResponse);
            joinResponse.Recycle();
            errorResponse.Recycle();
        }
        
        /// <summary>
        /// Holds an optional drop team name: matchmaking bots use DropTeamName from their data, and
        /// requested bots use the message's DropTeam.
        /// </summary>
        private class BotDescription {
            public readonly Maybe<string> DropTeamName;

            public BotDescription(Maybe<string> dropTeamName) {
                DropTeamName = dropTeamName;
            }
        }
    }
}
