/*
 * Runs the server warm-up phase and starts the battle. Initialize puts the game into WarmUp.
 * Player-joined events update the player count and start the match at once when the room is full.
 * After the first player joins, Execute adds up waiting time and starts the match once both the
 * minimum player count and the minimum wait are met. A cheat start request among the network
 * messages starts the match regardless of these rules. StartGame switches to Battle, sets up game
 * time and marks the system Complete, after which Execute and Handle do nothing.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    public class WarmUpStateServerSystem : IInitializeSystem, IExecuteSystem, IEventSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<WarmUpStateServerSystem>();

        private readonly Contexts _contexts;
        private readonly ITimeService _timeService;
        private readonly float _gameDuration;
        private readonly int _minPlayersInRoom;
        private readonly int _maxPlayersInRoom;
        private readonly float _waitPlayersTimeSeconds;
        private readonly IGroup<NetworkEntity> _networkMessages;
        private readonly bool _startGameAutomatically;

        /// <summary>
        /// Last playersCount reported by a joined event; it is overwritten, not incremented.
        /// </summary>
        private int _playersCount;
        /// <summary>
        /// Seconds of waiting added up while the state is WaitOtherPlayers; it is not reset when
        /// more players join.
        /// </summary>
        private float _waitTimeSeconds;
        /// <summary>
        /// Wait time at the last debug log, used to limit that log to once per second of waiting.
        /// </summary>
        private float _prevWaitTime;
        private WaitState _waitState;

        public WarmUpStateServerSystem(Contexts contexts,
            ITimeService timeService,
            float gameDuration,
            int minPlayersInRoom,
            int maxPlayersInRoom,
            float waitPlayersTimeSeconds, 
            bool startGameAutomatically)
        {
            _contexts = contexts;
            _gameDuration = gameDuration;
            _minPlayersInRoom = minPlayersInRoom;
            _maxPlayersInRoom = maxPlayersInRoom;
            _waitPlayersTimeSeconds = waitPlayersTimeSeconds;
            _waitTimeSeconds = 0;
            _waitState = WaitState.WaitFirstPlayer;
            _timeService = timeService;
            _networkMessages = _contexts.network.GetGroup(NetworkMatcher.NetworkMessage);
            _startGameAutomatically = startGameAutomatically;

            EventsGroup = contexts.events.GetGroup(EventsMatcher.PlayerJoinedEvent);

            // The constructor reads the game id, so the server game entity must exist before this
            // system is created.
            Log.Info($"Init warmup (game_id={_contexts.server.game.id.Value}," + 
                     $"min_players={minPlayersInRoom}," +
                     $"max_players={maxPlayersInRoom}," +
                     $"wait_seconds={_waitPlayersTimeSeconds:F2})");
        }

        public IGroup<EventsEntity> EventsGroup { get; }

        public void Execute()
        {
            if (_waitState == WaitState.Complete)
            {
                return;
            }

            var game = _contexts.server.gameEntity;

            // The cheat check comes before the automatic-start guard, so a CheatStartGameRequest
            // starts the battle even when automatic start is off or nobody has joined.
            if (StartWithCheat())
            {
                StartGame(game);
                return;
            }

            if (!_startGameAutomatically)
            {
                return;
            }

            if (_waitState == WaitState.WaitFirstPlayer)
            {
                // Not player waiting
                return;
            }

            _waitTimeSeconds += _timeService.TimeSinceLastFrameSeconds;

            if (Log.IsDebugEnabled())
            {
                if ((_waitTimeSeconds - _prevWaitTime) >= 1)
                {
                    Log.Debug( $"Wait other players (game_id={_contexts.server.game.id.Value}," + 
                               $"wait_time={_waitTimeSeconds:F2},"  +
                               $"players_count={_playersCount},"  +
                               $"min_players={_minPlayersInRoom},"  +
                               $"min_wait_time={_waitPlayersTimeSeconds:F2})" );
                    _prevWaitTime = _waitTimeSeconds;
                }
            }

            // Both conditions must hold. Example: with a minimum of 2 players and a 10 s wait, a
            // second player joining after 3 s of waiting starts the battle once 10 s have passed;
            // with only one player present, waiting never starts it.
            if (_playersCount >= _minPlayersInRoom
                && _waitTimeSeconds >= _waitPlayersTimeSeconds)
            {
                StartGame(game);
            }
        }

        private bool StartWithCheat()
        {
            foreach (var networkMessageEntity in _networkMessages)
            {
                if (!(networkMessageEntity.networkMessage.Message is CheatStartGameRequest))
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles PlayerJoinedEvent entities, but only while automatic start is on and warm-up is
        /// not yet complete.
        /// </summary>
        public void Handle(IReadOnlyCollection<EventsEntity> events)
        {
            if (!_startGameAutomatically)
            {
                return;
            }

            if (!IsWarmupState(out var game))
            {
                return;
            }


            foreach (var eventEntity in events)
            {
                var playerJoinedEvent = eventEntity.playerJoinedEvent;

                _playersCount = playerJoinedEvent.playersCount;

                // A count exactly equal to the room maximum starts the battle at once, skipping
                // the minimum wait, and the rest of the events in the batch are ignored.
                if (playerJoinedEvent.playersCount == _maxPlayersInRoom)
                {
                    StartGame(game);
                    return;
                }

                // Only an event reporting exactly one player moves the state out of
                // WaitFirstPlayer, and that move is what lets Execute start counting wait time.
                if (playerJoinedEvent.playersCount == 1)
                {
                    _waitState = WaitState.WaitOtherPlayers;
                }
            }
        }

        /// <summary>
        /// GetOrAdd keeps any existing GameTimeComponent and overwrites its values, so the battle
        /// clock always starts from zero with the configured duration.
        /// </summary>
        private void StartGame(ServerEntity game)
        {
            GameUtils.ChangeGameState(_contexts, GameStates.Battle);

            var gameTime = game.GetOrAdd<GameTimeComponent>();
            gameTime.gameDuration.value = _gameDuration;
            gameTime.timeFromStart.value = 0;
            _waitState = WaitState.Complete;

            if (Log.IsDebugEnabled())
            {
                Log.Debug($"Game state changed (game_id={_contexts.server.game.id.Value}," + 
                          $"game_state={GameStates.Battle})");
            }
        }

        private bool IsWarmupState(out ServerEntity game)
        {
            if (_waitState == WaitState.Complete)
            {
                game = null;
                return false;
            }

            game = _contexts.server.gameEntity;

            return true;
        }


        public void Initialize()
        {
            if (!_contexts.server.hasGame)
            {
                return;
            }

            GameUtils.ChangeGameState(_contexts, GameStates.WarmUp);

            if (Log.IsDebugEnabled())
            {
                Log.Debug($"Game state changed (game_id={_contexts.server.game.id.Value}," + 
                          $"game_state={GameStates.WarmUp})");
            }
        }

        private enum WaitState
        {
            WaitFirstPlayer,
            WaitOtherPlayers,
            Complete
        }
    }
}
