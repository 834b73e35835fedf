/*
 * Turns the client's connection to the game server into a per-poll list of system events. Each
 * ReceiveNetworkEvents call drives the connection state in Service, which reconnects while
 * disconnected, sends a join request on each new connection and reports disconnects. It then pulls
 * received messages, thins repeated state deltas to the latest one and wraps each message as an
 * event. On a successful join response it records the game id and reports the connection with its
 * duration. An error disconnects and, for a checksum mismatch, stops the provider for good.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.SystemEvents;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.Core.Commons;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network
{
    public sealed class CcgNetworkEventsProvider
    {
        private static readonly ILog Log = LogManager.CreateLog<CcgNetworkEventsProvider>();

        private readonly GameMode _gameMode;
        private readonly string _gameMap;
        private readonly PlayerId _playerId;
        private readonly string _playerName;
        private readonly IClientToServerConnection _connection;
        private readonly Stopwatch _connectionTime;
        private readonly int _minPlayers;
        private readonly int _maxPlayers;
        private readonly int _waitPlayersTime;
        private readonly int _openToJoinTime;
        private readonly string _contextsCheckSum;
        private readonly IGuiManager _guiManager;
        private readonly ILocalizationManager _localizationManager;
        /// <summary>
        /// Reused on every poll: ReceiveNetworkEvents clears and returns this same list, so callers
        /// must read it before the next poll.
        /// </summary>
        private readonly List<ICcgSystemEvent> _networkEvents = new List<ICcgSystemEvent>();

        /// <summary>
        /// Starts as given and is overwritten with the id from a successful join, so a later join
        /// request names that game.
        /// </summary>
        private Maybe<GameId> _gameId;
        private bool _stop;
        /// <summary>
        /// Starts as Disconnected so the first poll sends no disconnect event.
        /// </summary>
        private ConnectionState _lastConnectionState;

        public CcgNetworkEventsProvider(
            Maybe<GameId> gameId,
            GameMode gameMode,
            string gameMap,
            PlayerId playerId,
            string playerName,
            int minPlayers,
            int maxPlayers,
            int waitPlayersTime,
            int openToJoinTime,
            IClientToServerConnection connection,
            IGuiManager guiManager,
            ILocalizationManager localizationManager,
            string contextsCheckSum)
        {
            _gameId = gameId;
            _gameMode = gameMode;
            _gameMap = gameMap;
            _playerId = playerId;
            _playerName = playerName;
            _minPlayers = minPlayers;
            _maxPlayers = maxPlayers;
            _waitPlayersTime = waitPlayersTime;
            _openToJoinTime = openToJoinTime;
            _connection = connection;
            _connectionTime = Stopwatch.StartNew();
            _lastConnectionState = ConnectionState.Disconnected;
            _guiManager = guiManager;
            _localizationManager = localizationManager;
            _contextsCheckSum = contextsCheckSum;
        }

        public IReadOnlyCollection<ICcgSystemEvent> ReceiveNetworkEvents()
        {
            // Once stopped, the connection is no longer serviced at all.
            if (_stop)
            {
                return Array.Empty<ICcgSystemEvent>();
            }

            // Cleared before Service runs, because Service and HandleJoinResponse add their own
            // events to this list during the same poll.
            _networkEvents.Clear();

            foreach (var networkMessage in Deduplicate(Service()))
            {
                if (networkMessage is JoinResponse joinResponse)
                {
                    HandleJoinResponse(joinResponse);
                    continue;
                }

                _networkEvents.Add(new CcgNetworkEvent(networkMessage));
            }

            return _networkEvents;
        }

        /// <summary>
        /// With zero or one ServerStateDelta, the original collection is returned unchanged.
        /// </summary>
        private static IEnumerable<INetworkMessage> Deduplicate(IReadOnlyCollection<INetworkMessage> messages)
        {
            int deltaStateCount = 0;
            foreach (var message in messages)
            {
                if (message is ServerStateDelta)
                {
                    deltaStateCount++;
                }
            }

            if (deltaStateCount <= 1)
            {
                return messages;
            }

            return DeduplicateNetSyncMessages(messages, deltaStateCount);
        }

        /// <summary>
        /// Keeps only the last ServerStateDelta and every other message, in order. For example,
        /// [delta, A, delta, B] has count 2: the first delta makes found 1 and is skipped, the
        /// second makes found 2 and is kept, giving [A, delta, B].
        /// </summary>
        private static IEnumerable<INetworkMessage> DeduplicateNetSyncMessages(IReadOnlyCollection<INetworkMessage> messages, int deltaStateCount)
        {
            int found = 0;

            foreach (var message in messages)
            {
                if (message is ServerStateDelta && ++found != deltaStateCount)
                {
                    continue;
                }

                yield return message;
            }
        }

        /// <summary>
        /// Error is checked before Success, so a response carrying both is treated as a failure.
        /// </summary>
        private void HandleJoinResponse(JoinResponse joinResponse)
        {
            if (joinResponse.Error.TryGet(out var error))
            {
                Log.Error("An error occured on join to game (" + $"game_id={_gameId}," + $"player_id={_playerId}\r\n)" +
                               error.Message);
                _connection.Disconnect("Error occured on join to game");

                // Setting _stop means no later poll reconnects or retries the join.
                if (error.Message == "WRONG_CHECK_SUM")
                {
                    _stop = true; // just because there is no reason to handle the issue after restart
                    GuiControllerPopUpDialogCompanion.ShowPopup(_guiManager, _localizationManager,
                        "client_incompatible_title", "client_incompatible_message", "client_incompatible_button");
                }

                return;
            }

            if (!joinResponse.Success.TryGet(out var success))
            {
                Log.Error($"Unexpected join response without any decision (game_id={_gameId},player_id={_playerId})");
                _connection.Disconnect("Error occured on join to game");
                return;
            }
            // The stopwatch is restarted on every poll that sees the connection disconnected, so
            // Elapsed here covers the time from the last such poll to this successful join.
            _connectionTime.Stop();

            // The actor id from the response is cast to int before being wrapped.
            var actorId = CcgActorId.ValueOf((int)success.ActorId);
            var gameId = new GameId(success.GameId);
            _gameId = Maybe.Some(gameId);

            _networkEvents.Add(new CcgClientConnected(gameId, actorId, _connectionTime.Elapsed));
            // The join response is still passed on as a normal network event after the connection
            // event.
            _networkEvents.Add(new CcgNetworkEvent(joinResponse));
        }

        private IReadOnlyCollection<INetworkMessage> Service()
        {
            var connectionState = _connection.ConnectionState;
            // Reports a disconnect only on the transition into Disconnected, not on each poll
            // spent there.
            if (_lastConnectionState != ConnectionState.Disconnected && connectionState == ConnectionState.Disconnected)
            {
                _networkEvents.Add(new CcgClientDisconnected());
            }

            if (_lastConnectionState != ConnectionState.Connected && connectionState == ConnectionState.Connected)
            {
                SendJoinRequest();
            }

            // While disconnected, every poll restarts the stopwatch and asks for a new connection.
            if (connectionState == ConnectionState.Disconnected)
            {
                _connectionTime.Restart();
                _connection.EstablishConnection();
            }

            _lastConnectionState = connectionState;

            return _connection.Service();
        }

        private void SendJoinRequest()
        {
            // The request comes from a pool and is recycled right after sending, so it must not be
            // kept.
            var joinRequest = JoinRequest.Get();
            // Without a known game id, an empty string is sent.
            joinRequest.GameId = _gameId.Map(static a => a.Value).GetOrElse(string.Empty);
            joinRequest.GameMode = _gameMode.Code;
            joinRequest.GameMap = _gameMap;
            joinRequest.PlayerId = _playerId.Value;
            joinRequest.PlayerName = _playerName;
            joinRequest.MinPlayersInRoom = _minPlayers;
            joinRequest.MaxPlayersInRoom = _maxPlayers;
            joinRequest.WaitPlayersTime = _waitPlayersTime;
            joinRequest.OpenToJoinTime = _openToJoinTime;
            joinRequest.CheckSum = _contextsCheckSum;
            joinRequest.DropTeam = string.Empty;

            _connection.SendReliable(joinRequest);

            joinRequest.Recycle();
        }
    }
}
