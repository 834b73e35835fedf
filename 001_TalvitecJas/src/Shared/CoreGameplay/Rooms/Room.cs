/*
 * Hosts one game session. It takes a pooled ECS Contexts and creates server entities for
 * replication, the game itself and a 20 fps replication holder, then builds and initializes the
 * system pipeline through the supplied factory. Service ticks the GameLoop and updates whether new
 * players may join. Handle queues incoming messages as network entities. IsAlive turns false once
 * the ttl runs out, or one minute after GameFinished. Stop releases the pipeline and the contexts.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Rooms
{
    public sealed class Room
    {
        private static readonly ILog Log = LogManager.CreateLog<Room>();
        /// <summary>
        /// This is the grace period after GameFinished before IsAlive reports the room as dead.
        /// </summary>
        private static readonly TimeSpan GameFinishedStab = TimeSpan.FromMinutes(1);

        private readonly GameLoop _gameLoop;
        private readonly TimeSpan _ttl;
        private readonly TimeSpan _openToJoinTime;
        private readonly int _maxPlayersInRoom;
        private readonly bool _prolongOnClientActivity;

        private readonly Stopwatch _roomTime = new();
        private readonly Stopwatch _roomTimeFromGameStart = new();

        /// <summary>
        /// These fields are volatile so that readers on other threads see the latest value, and
        /// _playersCount changes only through Interlocked.
        /// </summary>
        private volatile int _playersCount;
        private volatile bool _roomClosedToJoin;
        private volatile Stopwatch _gameFinished;

        private Contexts _contexts;
        private GameStates _gameState;

        public readonly GameId GameId;

        public readonly string GameMap;

        public readonly GameMode GameMode;

        public Room(
            GameId gameId,
            GameMode gameMode,
            string gameMap,
            ITimeService timeService,
            TimeSpan ttl,
            Func<Room, Contexts, ServerExecutionPipeline> systems,
            bool prolongOnClientActivity,
            int maxPlayersInRoom,
            int openToJoinTimeSeconds)
        {
            GameId = gameId;
            GameMode = gameMode;
            GameMap = gameMap;

            _contexts = ContextsPool.Get();
            _gameState = GameStates.WarmUp;
            _roomClosedToJoin = false;
            // These entities are created before the factory runs, so the pipeline and its
            // Initialize already see the game entity.
            _contexts.server.CreateEntity().AddReplicationManager(1);
            var gameEntity = _contexts.server.SetGame(gameId, gameMode.Code, gameMap, false, false);
            gameEntity.AddOwnerId(CcgActorId.System);
            gameEntity.AddReplication();

            var gameFpsHolder = _contexts.server.CreateEntity();
            gameFpsHolder.AddActor(CcgActorId.System);
            gameFpsHolder.AddReplication();
            gameFpsHolder.AddReplicationFps(20);
            
            var systemsInstance = systems(this, _contexts);
            systemsInstance.Initialize();

            _gameLoop = new GameLoop(systemsInstance, timeService);
            _ttl = ttl;
            _openToJoinTime = TimeSpan.FromSeconds(openToJoinTimeSeconds);
            _prolongOnClientActivity = prolongOnClientActivity;
            _maxPlayersInRoom = maxPlayersInRoom;
        }

        /// <summary>
        /// _roomTime reads zero until StartRoomTimer is called, so a room whose timer was never
        /// started stays alive while ttl is positive. With prolongOnClientActivity set, each
        /// handled message restarts the timer, so ttl then measures idle time.
        /// </summary>
        public bool IsAlive => !IsGameFinished() && _roomTime.Elapsed < _ttl;

        public void StartRoomTimer()
        {
            _roomTime.Restart();
        }

        public void Service()
        {
            // Stop sets _contexts to null, so Service calls made after Stop do nothing.
            if(_contexts is null)
            {
                return;
            }

            _gameLoop.Execute();

            // This runs after the tick, so join availability reflects the game state that the
            // systems just produced.
            ServiceJoinAvailability();
        }

        public int PlayerJoined()
        {
            // Returns the count after this join, and stays atomic when several joins happen at
            // once.
            return Interlocked.Increment(ref _playersCount);
        }

        public void Handle(IRoomPlayerPeer peer, INetworkMessage message)
        {
            // Only peers with a binding for this room are accepted; any other message is logged
            // and dropped.
            if(!peer.Binding.TryGet(out var binding))
            {
                Log.Error($"Unexpected message from unauthorized peer (" +
                    $"game_id={GameId}," +
                    $"peer_address={peer.Address}" +
                    $")");
                return;
            }

            if(binding.GameId != GameId)
            {
                Log.Error($"Unexpected message from other room (" +
                    $"current_game_id={GameId}," +
                    $"target_game_id={binding.GameId})");
                return;
            }

            var playerId = binding.PlayerId;

            // The message is not processed here; it is queued as a network entity, together with
            // the player id and peer, for the ECS systems.
            var networkEntity = _contexts.network.CreateEntity();
            networkEntity.AddSrvNetworkMessage(playerId, peer);
            networkEntity.AddNetworkMessage((INetworkMessage)message.Clone());

            if(_prolongOnClientActivity)
            {
                _roomTime.Restart();
            }
        }

        public bool IsOpenToJoin(int deferredPlayersCount)
        {
            // Pending players count toward capacity. For example, with a maximum of 10, 8 joined
            // and 2 deferred, 10 >= 10, so the room counts as full.
            if(_playersCount + deferredPlayersCount >= _maxPlayersInRoom)
            {
                return false;
            }

            return !_roomClosedToJoin;
        }

        public void GameFinished()
        {
            // Only the first call starts the stopwatch, so the grace period runs from the first
            // report.
            if(_gameFinished is not null)
            {
                return;
            }

            _gameFinished = Stopwatch.StartNew();
        }

        public void Stop()
        {
            _gameLoop.TearDown();

            ContextsPool.Return(_contexts);
            _contexts = null;
        }

        private void ServiceJoinAvailability()
        {
            // Closing happens only once: after the room closes, the game state is no longer
            // tracked and the room never reopens.
            if(_roomClosedToJoin)
            {
                return;
            }

            var currentGameState = _gameState;
            var gameEntity = _contexts.server.gameEntity;
            // A missing game state component counts as WarmUp.
            _gameState = gameEntity.hasGameState
                ? gameEntity.gameState.state
                : GameStates.WarmUp;

            // The change from WarmUp to Battle starts the countdown for late joins. Because
            // _gameState starts as WarmUp, a game that is first seen in Battle still triggers
            // this.
            if(currentGameState == GameStates.WarmUp && _gameState == GameStates.Battle)
            {
                if(Log.IsDebugEnabled())
                {
                    Log.Debug($"Room start close to join timer (" +
                        $"game_id={_contexts.server.game.id.Value}," +
                        $"game_state={_gameState})");
                }

                _roomTimeFromGameStart.Restart();

                return;
            }

            // Reaching EndBattle closes the room at once, whether or not the join window has run
            // out.
            if(_gameState == GameStates.EndBattle)
            {
                _roomClosedToJoin = true;
                _roomTimeFromGameStart.Stop();

                if(Log.IsDebugEnabled())
                {
                    Log.Debug($"Room closed to join (" +
                        $"game_id={_contexts.server.game.id.Value}," +
                        $"game_state={_gameState})");
                }

                return;
            }

            if(_gameState == GameStates.Battle)
            {
                // During Battle the room stays open for openToJoinTimeSeconds after the change to
                // Battle. With a value of 30, it closes on the first Service call after 30 s of
                // battle.
                if(_roomTimeFromGameStart.Elapsed < _openToJoinTime)
                {
                    return;
                }

                _roomClosedToJoin = true;
                _roomTimeFromGameStart.Stop();

                if(Log.IsDebugEnabled())
                {
                    Log.Debug($"Room closed to join (" +
                        $"game_id={_contexts.server.game.id.Value}," +
                        $"game_state={_gameState})");
                }
            }
        }

        private bool IsGameFinished()
        {
            // The volatile field is read once into a local, so the null check and Elapsed use the
            // same instance.
            var localGameFinished = _gameFinished;
            if(localGameFinished is null)
            {
                return false;
            }

            return localGameFinished.Elapsed >= GameFinishedStab;
        }
    }
}
