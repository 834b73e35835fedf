/*
 * Holds one player's state in memory across operations and runs each operation as a unit of work
 * over it. Start reads the persisted player once. LoadPlayer then builds the Player whenever it is
 * null: from the last known snapshot, from the repository, or as an empty new player. It also
 * rebuilds the Player when the cached config changes version. Each UnitOfWork captures player,
 * config and session data in a Context, and its Commit hands the events gathered in the session's
 * EventsRegistry to SaveChanges, which stores a transaction under the next version and now and
 * then queues a full snapshot. A failure inside a unit of work drops the in-memory player so the
 * next call rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Commons.Threading;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Persistence;
using Talvitec.Meta.Engine.Core.Engine.Services;
using Talvitec.Meta.Engine.Core.Scripts;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public sealed class PlayerSession
    {
        /// <summary>
        /// Fixed transaction id used by GetPlayer for the operation that creates a new player;
        /// existing players get a freshly generated id per call.
        /// </summary>
        private static readonly TransactionId
            InitializePlayerTransactionId = new TransactionId("init");

        // ReSharper disable once MemberCanBePrivate.Global
        public readonly PlayerId PlayerId;

        private readonly CommandsExecutor _commandsExecutor;
        private readonly HooksExecutor _hooksExecutor;
        private readonly EventsRegistry _eventsRegistry;
        private readonly IGameConfigCache _gameConfigCache;
        private readonly IPlayerNameGenerator _playerNameGenerator;
        private readonly IPlayersRepository _playersRepository;
        private readonly IScriptEnginePool _scriptEnginePool;
        private readonly IPlayerNameUpdater _playerNameUpdater;
        private readonly IWorkQueue _saveSnapshotsQueue;
        /// <summary>
        /// A snapshot is queued only when the new version is a multiple of this step, so it must be
        /// nonzero; with 10, versions 10 and 20 are queued and 11 to 19 are not.
        /// </summary>
        private readonly int _savePlayerSnapshotStep;
        /// <summary>
        /// When true, each LoadPlayer compares the cached config version with _lastGameConfig and
        /// rebuilds the player on a change; when false, the config chosen at Start stays for the
        /// session.
        /// </summary>
        private readonly bool _invalidateGameConfig;
        private readonly IPlayerPublicProfileBuilder _publicProfileBuilder;
            
        private Versioned<GameConfig> _lastGameConfig;
        /// <summary>
        /// Last committed snapshot, or the unsaved version-0 one of a just-created player; None
        /// makes the next LoadPlayer look in the repository.
        /// </summary>
        private Maybe<Versioned<PlayerSnapshot>> _lastSnapshot;
        
        /// <summary>
        /// Null until LoadPlayer builds it and again after Reset; LoadPlayer also replaces it when
        /// the config version changes.
        /// </summary>
        private Player _player;
        private PlayerSessionData _sessionData;

        private PlayerSession(
            IPlayerNameGenerator playerNameGenerator,
            IPlayersRepository playersRepository,
            IScriptEnginePool scriptEnginePool,
            IPlayerNameUpdater playerNameUpdater,
            IPlayerPublicProfileBuilder publicProfileBuilder,
            IGameConfigCache gameConfigCache,
            CommandsExecutor commandsExecutor,
            HooksExecutor hooksExecutor,
            IWorkQueue saveSnapshotsQueue,
            PlayerId playerId,
            Maybe<Versioned<PlayerSnapshot>> playerSnapshot,
            Versioned<GameConfig> gameConfig,
            int savePlayerSnapshotStep,
            bool invalidateGameConfig)
        {
            PlayerId = playerId;
            _playerNameGenerator = playerNameGenerator;
            _playersRepository = playersRepository;
            _scriptEnginePool = scriptEnginePool;
            _playerNameUpdater = playerNameUpdater;
            _gameConfigCache = gameConfigCache;
            _commandsExecutor = commandsExecutor;
            _hooksExecutor = hooksExecutor;

            _lastSnapshot = playerSnapshot;
            _lastGameConfig = gameConfig;
            _savePlayerSnapshotStep = savePlayerSnapshotStep;
            _invalidateGameConfig = invalidateGameConfig;
            _publicProfileBuilder = publicProfileBuilder;
            _saveSnapshotsQueue = saveSnapshotsQueue;
            // One registry for the whole session: every Player built by LoadPlayer gets it,
            // SaveChanges reads it, and it is emptied after each commit with events and on Reset.
            _eventsRegistry = new EventsRegistry(@readonly: false);
        }

        /// <summary>
        /// Reads the persisted player once to pick the starting snapshot and config; a found player
        /// goes through RestorePlayer, which may refresh the config. The Player object itself is
        /// built later by LoadPlayer.
        /// </summary>
        public static PlayerSession Start(
            PlayerId playerId,
            IGameConfigCache gameConfigCache,
            IPlayerNameGenerator playerNameGenerator,
            IPlayersRepository playersRepository,
            IScriptEnginePool scriptEnginePool,
            IPlayerNameUpdater playerNameUpdater,
            IPlayerPublicProfileBuilder playerPublicProfileBuilder,
            CommandsExecutor commandsExecutor,
            HooksExecutor hooksExecutor,
            IWorkQueue saveSnapshotsQueue,
            int savePlayerSnapshotStep,
            bool invalidateGameConfig)
        {
            Maybe<Versioned<PlayerSnapshot>> playerSnapshot;
            Versioned<GameConfig> gameConfig;

            var persistedPlayer = playersRepository.FindPlayerById(playerId);
            if (persistedPlayer.TryGet(out var savedSnapshot))
            {
                // Player already created
                playerSnapshot = Maybe.Some(RestorePlayer(gameConfigCache, playerId, savedSnapshot,
                    out gameConfig));
            }
            else
            {
                // With None, the first LoadPlayer asks the repository again before creating a new
                // player.
                playerSnapshot = Maybe.None<Versioned<PlayerSnapshot>>();
                gameConfig = gameConfigCache.GetCachedConfig();
            }

            return new PlayerSession(playerNameGenerator, playersRepository, scriptEnginePool, playerNameUpdater,
                playerPublicProfileBuilder, gameConfigCache, commandsExecutor, hooksExecutor,
                saveSnapshotsQueue,
                playerId, playerSnapshot, gameConfig, savePlayerSnapshotStep, invalidateGameConfig);
        }

        /// <summary>
        /// Brackets one operation on the stack. The Context is captured at construction, so
        /// LoadPlayer must run first; Dispose, reached through using, discards the in-memory player
        /// when Commit was never reached.
        /// </summary>
        private ref struct UnitOfWork
        {
            public bool IsNewPlayer { get; }
            public Context OperationContext { get; }

            private readonly PlayerSession _session;
            private readonly string _operationName;
            private readonly LazyScriptEngineAccessor _scriptEngineAccessor;
            private bool _isCommitCalled;
            private bool _isRollbackCalled;

            public UnitOfWork(
                PlayerSession session,
                bool isNewPlayer,
                TransactionId transactionId,
                OperationSource operationSource,
                string operationName)
            {
                _isCommitCalled = false;
                _isRollbackCalled = false;

                _session = session;
                _operationName = operationName;

                // Script engine access for this operation's Context, taken from the pool; Dispose
                // always disposes it, committed or not.
                _scriptEngineAccessor = new LazyScriptEngineAccessor(session._scriptEnginePool);
                IsNewPlayer = isNewPlayer;
                // Clock.Now is read once here, so every hook and command sees the same time, which
                // also becomes the transaction's creation time.
                OperationContext = new Context(
                    operationSource,
                    transactionId,
                    Clock.Now,
                    session._lastGameConfig,
                    session._player,
                    session._sessionData,
                    _scriptEngineAccessor);
            }

            /// <summary>
            /// The flag is set before saving so Dispose won't roll back again; if saving throws,
            /// the rollback also clears _lastSnapshot so the next load rereads the repository, and
            /// the exception is rethrown.
            /// </summary>
            public (Versioned<PlayerSnapshot>, EventEnvelope[]) Commit()
            {
                _isCommitCalled = true;

                try
                {
                    var transactionId = OperationContext.TransactionId;
                    return _session.SaveChanges(transactionId, _operationName, OperationContext);
                }
                catch (Exception)
                {
                    Rollback(restoreFromDb: true);
                    throw;
                }
            }

            /// <summary>
            /// After a failed Commit the rollback is already done; with no Commit at all the player
            /// is dropped but _lastSnapshot kept, so the next LoadPlayer rebuilds from the last
            /// committed state.
            /// </summary>
            public void Dispose()
            {
                _scriptEngineAccessor.Dispose();

                if (_isRollbackCalled)
                {
                    return;
                }

                // not commited changes must have been rolled back
                if (!_isCommitCalled)
                {
                    Rollback(restoreFromDb: false);
                }
            }

            private void Rollback(bool restoreFromDb)
            {
                _isRollbackCalled = true;
                _session.Reset(restoreFromDb);
            }
        }

        /// <summary>
        /// Checks only the in-memory snapshot: true after Start found a persisted player, and also
        /// once LoadPlayer has made a new player's unsaved version-0 snapshot.
        /// </summary>
        public bool IsExistPlayer()
        {
            return _lastSnapshot.HasValue;
        }

        /// <summary>
        /// A new player gets a wallet touch, the init command when a handler exists, the creation
        /// hooks and a generated name if none is set; an existing one gets the before hooks; both
        /// get the after hooks. With no events, the returned snapshot is the unchanged last one.
        /// </summary>
        public Versioned<PlayerSnapshot> GetPlayer(OperationSource operationSource)
        {
            var isNewPlayer = LoadPlayer();

            // special transaction id which may be used to initialize player
            var transactionId = isNewPlayer
                ? InitializePlayerTransactionId
                : TransactionId.Generate();

            using var unitOfWork = new UnitOfWork(
                session: this,
                isNewPlayer,
                transactionId,
                operationSource,
                operationName: nameof(GetPlayer));

            var ctx = unitOfWork.OperationContext;

            if (unitOfWork.IsNewPlayer)
            {
                ctx.Player.Wallet.Touch();

                if (_commandsExecutor.HasHandlerFor<InitializePlayerCommand>())
                {
                    _commandsExecutor.Execute(ctx, new InitializePlayerCommand());
                }

                _hooksExecutor.Execute(HookStage.PlayerCreation, ctx);
                SetGenericPlayerName(ctx);
            }
            else
            {
                _hooksExecutor.Execute(HookStage.BeforeOperation, ctx);
            }


            _hooksExecutor.Execute(HookStage.AfterOperation, ctx);

            var (playerSnapshot, _) = unitOfWork.Commit();
            return playerSnapshot;
        }

        /// <summary>
        /// Every branch of LoadPlayer leaves _lastSnapshot set, so the throw is a guard; for a
        /// player not yet persisted, the profile comes from the unsaved version-0 snapshot.
        /// </summary>
        public PlayerPublicProfile GetPlayerPublicProfile()
        {
            LoadPlayer();
            if (!_lastSnapshot.TryGet(out var playerSnapshot))
            {
                throw new MetaEngineException("Unexpected code reached.");
            }

            return _publicProfileBuilder.CreatePublicProfile(playerSnapshot);
        }

        /// <summary>
        /// A transaction id already stored returns its recorded result without loading the player
        /// or running anything. Otherwise the result carries the operation time, config version,
        /// resulting player version (unchanged if no events were made) and the events.
        /// </summary>
        public CommandResult ExecuteCommand(
            OperationSource operationSource,
            TransactionId transactionId,
            ICommand command)
        {
            var transactionSnapshot = _playersRepository.FindTransaction(PlayerId, transactionId);
            if (transactionSnapshot.TryGet(out var tx))
            {
                return new CommandResult(tx.CreatedAt, tx.GameConfigVersion, tx.PlayerVersion, tx.Events);
            }

            var isNewPlayer = LoadPlayer();

            using var unitOfWork = new UnitOfWork(
                this,
                isNewPlayer,
                transactionId,
                operationSource,
                operationName: command.GetType().Name);

            if (isNewPlayer)
            {
                // Thrown inside the unit of work, so Dispose discards the player that LoadPlayer
                // just built; its unsaved version-0 snapshot goes too, so the next GetPlayer
                // still creates the player.
                _lastSnapshot = Maybe<Versioned<PlayerSnapshot>>.None;
                throw new MetaEngineException("An attempt to execute a command before the player was created");
            }

            var ctx = unitOfWork.OperationContext;
            _hooksExecutor.Execute(HookStage.BeforeOperation, ctx);
            _commandsExecutor.Execute(ctx, command);
            _hooksExecutor.Execute(HookStage.AfterOperation, ctx);

            var (playerSnapshot, events) = unitOfWork.Commit();
            return new CommandResult(ctx.Now, ctx.Config.Version, playerSnapshot.Version, events);
        }

        /// <summary>
        /// Unlike FindTransaction, this throws when the id is unknown instead of returning None.
        /// </summary>
        public CommandResult GetTransaction(TransactionId transactionId)
        {
            var txOpt = _playersRepository.FindTransaction(PlayerId, transactionId);
            if (!txOpt.TryGet(out var tx))
            {
                throw new MetaEngineException("Transaction does not exist");
            }
            
            return new CommandResult(tx.CreatedAt, tx.GameConfigVersion, tx.PlayerVersion, tx.Events);
        }
        
        public Maybe<CommandResult> FindTransaction(TransactionId transactionId)
        {
            var txOpt = _playersRepository.FindTransaction(PlayerId, transactionId);
            if (!txOpt.TryGet(out var tx))
            {
                return Maybe<CommandResult>.None;
            }
            return Maybe.Some(new CommandResult(tx.CreatedAt, tx.GameConfigVersion, tx.PlayerVersion, tx.Events));
        }

        /// <summary>
        /// Deletes the stored player first, then clears all in-memory state including the snapshot,
        /// so the next operation creates a new player; if the delete throws, memory is left as it
        /// was.
        /// </summary>
        public async Task WipeProgress()
        {
            await _playersRepository.Delete(PlayerId);
            Reset(resetLastSnapshot: true);
        }

        /// <summary>
        /// With no events nothing is written and the last snapshot is returned as is. Otherwise the
        /// player is snapshotted under the next version, the transaction is stored, a full snapshot
        /// may be queued, and the in-memory snapshot and registry move on.
        /// </summary>
        private (Versioned<PlayerSnapshot>, EventEnvelope[]) SaveChanges(
            TransactionId transactionId,
            string operationName,
            Context context)
        {
            EventEnvelope[] events = null;
            _eventsRegistry.GetRegisteredEvents(ref events);

            if (!_lastSnapshot.TryGet(out var lastSnapshot))
            {
                throw new MetaEngineException("Unexpected code reached");
            }

            if (events == null || events.Length == 0)
            {
                return (lastSnapshot, Array.Empty<EventEnvelope>());
            }

            // The version advances only on commits with events, so operations that change nothing
            // consume no version.
            var version = lastSnapshot.Version.Next();
            var playerName = lastSnapshot.Value.NameOpt;
            var playerSnapshot = new Versioned<PlayerSnapshot>(_player.CreateSnapshot(), version);
            var tx = new Transaction(
                transactionId,
                operationName,
                createdAt: context.Now,
                context.Config.Version,
                playerSnapshot.Version,
                events);

            // A changed name sends the transaction through _playerNameUpdater instead of the plain
            // repository save.
            if (playerName == _player.Name)
            {
                _playersRepository.SaveTransaction(PlayerId, new ITransactionOperation[] {new SaveTransactionOperation(tx)});
            }
            else
            {
                _playerNameUpdater.UpdatePlayerName(PlayerId, tx, _player.Name);
            }

            // Reached only after the transaction was handed off; if that throws, none of this runs
            // and Commit's rollback clears the session, snapshot included.
            SaveSnapshotAsync(playerSnapshot, tx);
            _lastSnapshot = Maybe.Some(playerSnapshot);
            _eventsRegistry.Reset();

            return (playerSnapshot, events);
        }

        /// <summary>
        /// With step 5, version 15 is queued and 16 is not. The write runs later on the queue with
        /// the snapshot and transaction captured here; Unit is only the queue's required return
        /// value.
        /// </summary>
        private void SaveSnapshotAsync(Versioned<PlayerSnapshot> snapshot, Transaction transaction)
        {
            if (snapshot.Version.Value % _savePlayerSnapshotStep != 0)
            {
                return;
            }

            _saveSnapshotsQueue.Execute(() =>
            {
                _playersRepository.SaveSnapshot(PlayerId, snapshot.Value, transaction);
                return Unit.Instance;
            });
        }

        /// <summary>
        /// Keeps any name already set, for example by the init command or creation hooks that run
        /// just before; only an unnamed player gets a generated one.
        /// </summary>
        private void SetGenericPlayerName(Context context)
        {
            if (context.Player.IsPlayerNameSet)
            {
                return;
            }

            context.Player.Name = _playerNameGenerator.GeneratePlayerName();
        }

        /// <summary>
        /// Returns true only when it just created a new player. After a possible config refresh an
        /// existing Player is reused; otherwise one is built from the in-memory snapshot, else from
        /// the repository (caching that snapshot), else as an empty player with an unsaved
        /// version-0 snapshot.
        /// </summary>
        private bool LoadPlayer()
        {
            var eventsRegistry = _eventsRegistry;
            // A local copy that InvalidateGameConfig may null to force the rebuild below; _player
            // is overwritten at the end.
            var player = _player;

            var gameConfig = InvalidateGameConfig(ref player);
            if (player != null)
            {
                return false;
            }

            var isNewPlayer = false;
            if (_lastSnapshot.TryGet(out var versionedPlayerSnapshot))
            {
                player = new Player(PlayerId, gameConfig, eventsRegistry, versionedPlayerSnapshot.Value);
            }
            else if (_playersRepository.FindPlayerById(PlayerId).TryGet(out var savedSnapshot))
            {
                versionedPlayerSnapshot = RestorePlayer(
                    _gameConfigCache,
                    PlayerId,
                    savedSnapshot,
                    out var actualGameConfig);

                player = new Player(PlayerId, gameConfig, eventsRegistry, versionedPlayerSnapshot.Value);
                _lastSnapshot = Maybe.Some(versionedPlayerSnapshot);
            }
            else
            {
                player = new Player(
                    PlayerId,
                    gameConfig,
                    eventsRegistry,
                    BundleSnapshot.Empty,
                    CharactersCollectionSnapshot.Empty,
                    ItemsCollectionSnapshot.Empty,
                    events: Enumerable.Empty<EventEnvelope>());
                // Held only in memory until the first commit with events, which stores the version
                // after 0.
                _lastSnapshot = Maybe.Some(new Versioned<PlayerSnapshot>(player.CreateSnapshot(), new Version(0)));
                isNewPlayer = true;
            }

            _player = player;
            // Fresh session data for every new Player, so values never outlive the Player they
            // were set for.
            _sessionData = new PlayerSessionData();

            return isNewPlayer;
        }

        /// <summary>
        /// When the flag is on and the cache's version differs from _lastGameConfig, the new config
        /// is stored and the caller's player nulled so LoadPlayer rebuilds with it; either way the
        /// cache's config is returned.
        /// </summary>
        private Versioned<GameConfig> InvalidateGameConfig(ref Player player)
        {
            if (!_invalidateGameConfig)
            {
                return _lastGameConfig;
            }

            var actualGameConfig = _gameConfigCache.GetCachedConfig();
            if (!actualGameConfig.HasSameVersionAs(_lastGameConfig))
            {
                _lastGameConfig = actualGameConfig;
                player = null;
            }

            return actualGameConfig;
        }

        /// <summary>
        /// Drops player and session data, empties the registry and removes its bindings;
        /// resetLastSnapshot also drops the snapshot so LoadPlayer reloads from the repository.
        /// </summary>
        private void Reset(bool resetLastSnapshot)
        {
            _player = null;
            _sessionData = null;
            _eventsRegistry.Reset();
            _eventsRegistry.RemoveBindings();

            if (resetLastSnapshot)
            {
                _lastSnapshot = Maybe<Versioned<PlayerSnapshot>>.None;
            }
        }

        /// <summary>
        /// The stored config version must not exceed the cache's after one invalidation, or the
        /// session aborts. With no transactions the stored snapshot is returned as is; otherwise
        /// their events are replayed onto the stored snapshot or an empty player, versioned with
        /// the persisted PlayerVersion.
        /// </summary>
        private static Versioned<PlayerSnapshot> RestorePlayer(IGameConfigCache gameConfigCache,
            PlayerId playerId, PersistedPlayer player, out Versioned<GameConfig> actualGameConfig)
        {
            var gameConfig = gameConfigCache.GetCachedConfig();

            var playerConfigVersion = player.GameConfigVersion;
            if (playerConfigVersion > gameConfig.Version)
            {
                // The player may have been created with a configuration version
                // to which the game rolled back. For example, the latest version is 5,
                // but the player was created on version 6, then the game rolled back
                // to version 5, but the rollback is still not applied.
                // Then you can restore the player with at least version 0 to 5 inclusive,
                // but if you specify version 6 relative to the player, nothing will work.
                // In order for the player to work again after the roll back of the version,
                // you need to invalidate the config through the config storage and
                // create player again - this will load the new version of the configs
                // from the config storage
                gameConfig = gameConfigCache.Invalidate();
            }

            if (playerConfigVersion > gameConfig.Version)
            {
                throw new MetaEngineException("Restored player game config version greater then actual game config. Player session will aborted (" +
                                              $"player_id={playerId}," +
                                              $"player_config_version={playerConfigVersion}," +
                                              $"actual_config_version={gameConfig.Version})");
            }

            if (player.Transactions.Count == 0)
            {
                // Player hasn't any transactions, so just return the snapshot
                if (!player.Snapshot.TryGet(out var playerSnapshot))
                {
                    throw new MetaEngineException("Inconsistency in persisted player detected. " +
                                                  "Persisted player should has snapshot or at least " +
                                                  "one transaction, but nothing was found.");
                }

                actualGameConfig = gameConfig;
                return playerSnapshot;
            }

            // Events of all transactions, in the order the persisted player lists them.
            var events = new List<EventEnvelope>();
            foreach (var transaction in player.Transactions)
            {
                events.AddRange(transaction.Events);
            }

            Player restoredPlayer;
            if (player.Snapshot.TryGet(out var snapshot))
            {
                // Replay uses a separate registry, not the session's one that SaveChanges reads.
                restoredPlayer = new Player(playerId, gameConfig, new EventsRegistry(@readonly: false), snapshot.Value, events);
            }
            else
            {
                restoredPlayer = new Player(
                    playerId,
                    gameConfig,
                    new EventsRegistry(@readonly: false),
                    BundleSnapshot.Empty,
                    CharactersCollectionSnapshot.Empty,
                    ItemsCollectionSnapshot.Empty,
                    events);
            }

            actualGameConfig = gameConfig;
            return new Versioned<PlayerSnapshot>(restoredPlayer.CreateSnapshot(), player.PlayerVersion);
        }
    }
    
    /// <summary>
    /// Keyed bag of values kept for one Player's lifetime in the session; the dictionary is created
    /// on first Set.
    /// </summary>
    public sealed class PlayerSessionData
    {
        private Dictionary<object, object> _data;
        
        public object this[object key] {
            get => Get(key);
            set => Set(key, value);
        }

        /// <summary>
        /// Rejects a null key, then throws KeyNotFoundException when nothing is stored; a stored
        /// null comes back as null.
        /// </summary>
        public object Get(object key)
        {
            Ensure.NotNull(key, nameof(key));

            if (!TryGet(key, out var value))
            {
                throw new KeyNotFoundException($"There is no value associated with key: {key}");
            }
            
            return value;
        }

        /// <summary>
        /// Reports false with a null value before any Set; afterwards the dictionary decides, and
        /// it throws on a null key.
        /// </summary>
        public bool TryGet(object key, out object value)
        {
            if (_data == null)
            {
                value = null;
                return false;
            }

            return _data.TryGetValue(key, out value);
        }

        public void Set(object key, object value)
        {
            var data = _data ?? (_data = new Dictionary<object, object>());
            data[key] = value;
        }
    }
}
