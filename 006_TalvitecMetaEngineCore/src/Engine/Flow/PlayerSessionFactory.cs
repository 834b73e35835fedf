/*
 * Holds the services and settings shared by every player session and builds one PlayerSession per
 * call. Each call fetches that player's repository from the repository manager and a new public
 * profile builder, and passes everything else through unchanged.
 */
using Talvitec.Meta.Engine.Core.Commons.Threading;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Persistence;
using Talvitec.Meta.Engine.Core.Engine.Services;
using Talvitec.Meta.Engine.Core.Scripts;

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public class PlayerSessionFactory
    {
        private readonly CommandsExecutor _commandsExecutor;
        private readonly IGameConfigCache _gameConfigCache;
        private readonly IPlayerNameGenerator _playerNameGenerator;
        private readonly IPlayersRepositoryManager _repositoryManager;
        private readonly IScriptEnginePool _scriptEnginePool;
        private readonly IPlayerNameUpdater _playerNameUpdater;
        private readonly IPlayerPublicProfileBuilderFactory _publicProfileBuilderFactory;
        private readonly IWorkQueue _savePlayerSnapshotQueue;
        /// <summary>
        /// The snapshot step and config-invalidation flag are the same for every session this
        /// factory starts; the step must be nonzero, as each session divides versions by it.
        /// </summary>
        private readonly int _savePlayerSnapshotStep;
        private readonly bool _invalidateGameConfig;
        private readonly HooksExecutor _hooksExecutor;

        public PlayerSessionFactory(
            IPlayersRepositoryManager repositoryManager,
            IScriptEnginePool scriptEnginePool,
            IGameConfigCache gameConfigCache,
            CommandsExecutor commandsExecutor,
            HooksExecutor hooksExecutor,
            IPlayerNameGenerator playerNameGenerator,
            IPlayerNameUpdater playerNameUpdater,
            IPlayerPublicProfileBuilderFactory playerPublicProfileBuilderFactoryFactory,
            IWorkQueue savePlayerSnapshotQueue,
            int savePlayerSnapshotStep,
            bool invalidateGameConfig)
        {
            _repositoryManager = repositoryManager;
            _scriptEnginePool = scriptEnginePool;
            _gameConfigCache = gameConfigCache;
            _commandsExecutor = commandsExecutor;
            _hooksExecutor = hooksExecutor;
            _playerNameGenerator = playerNameGenerator;
            _playerNameUpdater = playerNameUpdater;
            _publicProfileBuilderFactory = playerPublicProfileBuilderFactoryFactory;
            _savePlayerSnapshotQueue = savePlayerSnapshotQueue;
            _savePlayerSnapshotStep = savePlayerSnapshotStep;
            _invalidateGameConfig = invalidateGameConfig;
        }

        /// <summary>
        /// Keeps no cache of sessions: each call starts a separate session whose Start reads the
        /// persisted player right away, so callers must hold on to the returned session to reuse
        /// its in-memory state.
        /// </summary>
        public PlayerSession StartPlayerSession(
            PlayerId playerId)
        {
            // Each player gets the repository the manager assigns to that id.
            var playersRepository = _repositoryManager.GetPlayerRepository(playerId);
            
            return PlayerSession.Start(
                playerId,
                _gameConfigCache,
                _playerNameGenerator,
                playersRepository,
                _scriptEnginePool,
                _playerNameUpdater,
                _publicProfileBuilderFactory.CreatePlayerPublicProfileBuilder(),
                _commandsExecutor,
                _hooksExecutor,
                _savePlayerSnapshotQueue,
                _savePlayerSnapshotStep,
                _invalidateGameConfig);
        }
    }
}
