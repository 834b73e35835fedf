/*
 * Runs PlayerSession directly, with in-memory players and auth repositories, a fixed config, a
 * work queue that runs inline on the caller's thread, and the default command handlers.
 * StartNewPlayer creates an auth record, starts a session and calls GetPlayer once before any
 * command. The last test shows that a session skipping that step has no player and rejects
 * commands. The tests check that a repeated transaction id returns the stored result and does not
 * run again, that unregistered commands change nothing, how a nested bundle is rebound, and that
 * the name index stays consistent when a save is refused.
 */
using System;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Commons.Threading;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Persistence;
using Talvitec.Meta.Engine.Core.Engine.Persistence.InMemory;
using Talvitec.Meta.Engine.Core.Engine.Services;
using Talvitec.Meta.Engine.Core.Scripts;
using Xunit;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace TalvitecMetaEngineCore.Tests
{
    public class PlayerSessionTests
    {
        private sealed class FixedGameConfigCache : IGameConfigCache
        {
            /// <summary>
            /// Version 1, and Invalidate returns the same object, so a reload never changes the
            /// config the session sees.
            /// </summary>
            private static readonly Versioned<GameConfig> Config = new Versioned<GameConfig>(GameConfig.Empty, new Version(1));
            public Versioned<GameConfig> GetCachedConfig() => Config;
            public Versioned<GameConfig> Invalidate() => Config;
        }

        private sealed class InlineWorkQueue : IWorkQueue
        {
            /// <summary>
            /// action runs synchronously on the calling thread, so an exception it throws leaves
            /// Execute before any Task is made, and Assert.Throws sees it directly.
            /// </summary>
            public Task<T> Execute<T>(Func<T> action) => Task.FromResult(action());
        }

        /// <summary>Saves the new name with its transaction, as a server's name store does.</summary>
        private sealed class NamesUpdater : IPlayerNameUpdater
        {
            private readonly InMemoryPlayersRepository _repository;

            public NamesUpdater(InMemoryPlayersRepository repository) => _repository = repository;

            /// <summary>
            /// The new name and the transaction go into one SaveTransaction call, so a refused save
            /// stores neither; RenameWhoseSaveFailsKeepsTheStoredName relies on this.
            /// </summary>
            public void UpdatePlayerName(PlayerId playerId, Transaction transaction, string newPlayerName) =>
                _repository.SaveTransaction(playerId, new ITransactionOperation[]
                {
                    new UpdatePlayerNameOperation(newPlayerName), new SaveTransactionOperation(transaction)
                });
        }

        /// <summary>
        /// Never registered, so the executor has neither a handler nor a name for it.
        /// </summary>
        private sealed class UnknownCommand : ICommand
        {
        }

        private readonly InMemoryPlayersRepository _players = new InMemoryPlayersRepository();
        private readonly InMemoryAuthRepository _auth = new InMemoryAuthRepository();
        private readonly CommandsExecutor _commands = new CommandsExecutor();

        public PlayerSessionTests()
        {
            // Registers the default handlers, which must include ChangePlayerNameCommand, because
            // Rename is used without registering it here.
            _commands.AddDefaultHandlers();
        }

        private async Task<PlayerSession> StartNewPlayer()
        {
            var authorized = await new AuthService(_auth, new AuthTokenService(AuthTokenSettings.Generate()))
                .AuthNewPlayer(AuthFactors.Empty);
            var session = Start(authorized.PlayerId);
            // This first GetPlayer is what turns the new account into an existing player before
            // any command runs.
            session.GetPlayer(OperationSource.Client);
            return session;
        }

        /// <summary>
        /// The session and the NamesUpdater share _players, so name lookups in the tests see what
        /// the session saved.
        /// </summary>
        private PlayerSession Start(PlayerId playerId) => PlayerSession.Start(playerId, new FixedGameConfigCache(),
            new DefaultPlayerNameGenerator(8), _players,
            new SingleScriptEnginePool(new UnConfiguredScriptEngineFactory()), new NamesUpdater(_players),
            new DefaultPlayerPublicProfileBuilder(), _commands, new HooksExecutor(), new InlineWorkQueue(),
            savePlayerSnapshotStep: 10, invalidateGameConfig: false);

        private static CommandResult Rename(PlayerSession session, TransactionId tx, string name) =>
            session.ExecuteCommand(OperationSource.Client, tx, new ChangePlayerNameCommand {NewPlayerName = name});

        [Fact]
        public async Task ChangePlayerNameCommandRenamesThePlayerOnce()
        {
            var session = await StartNewPlayer();
            var created = session.GetPlayer(OperationSource.Client);
            var tx = TransactionId.Generate();

            var result = Rename(session, tx, "Neo");

            Assert.NotEmpty(result.Events);
            // One rename advances the player version by exactly one step.
            Assert.Equal(created.Version.Next(), result.PlayerVersion);
            Assert.Equal("Neo", session.GetPlayer(OperationSource.Client).Value.Name);
            Assert.Equal(result.Events, session.GetTransaction(tx).Events);
            // GetOrElse with the default PlayerId makes a missing name index entry fail the
            // equality rather than throw.
            Assert.Equal(session.PlayerId, _players.FindPlayerIdByName("Neo").GetOrElse(default(PlayerId)));

            // The same transaction id gives back the stored result and does not run again.
            var repeated = Rename(session, tx, "Trinity");
            // The repeated call returns the stored version, and the name stays "Neo", so "Trinity"
            // was never applied.
            Assert.Equal(result.PlayerVersion, repeated.PlayerVersion);
            Assert.Equal("Neo", session.GetPlayer(OperationSource.Client).Value.Name);
        }

        [Fact]
        public async Task UnknownCommandIsRejectedAndChangesNothing()
        {
            var session = await StartNewPlayer();
            var before = session.GetPlayer(OperationSource.Client);
            var tx = TransactionId.Generate();

            Assert.Throws<MetaEngineException>(() =>
                session.ExecuteCommand(OperationSource.Client, tx, new UnknownCommand()));
            // The executor also fails to resolve the command's name, not only its execution.
            Assert.Throws<MetaEngineException>(() => _commands.GetCommandTypeByName(nameof(UnknownCommand)));

            // The rejected command left no stored transaction and did not advance the player
            // version.
            Assert.False(session.FindTransaction(tx).HasValue);
            Assert.Equal(before.Version, session.GetPlayer(OperationSource.Client).Version);
        }

        [Fact]
        public void NestedBundleReplacedWhileBoundTakesOverItsPath()
        {
            var data = new Bundle();
            // The bundle is bound under the path "data" before any edit, so the replacement below
            // happens while it is bound.
            EventsContext.Root(new EventsRegistry()).Bind(EventPathPart.ValueOf("data"), data);
            var inner = (BundleKey)"inner";
            // A reference to the nested bundle, taken before it is replaced.
            var old = data / inner;

            // Assigning a new bundle to the key replaces the old one at that path. The write that
            // follows reaches the new bundle, and the old reference never receives "level".
            data[inner] = new Bundle();
            (data / inner)[(BundleKey)"level"] = 9;

            Assert.Equal(9, (data / inner)[(BundleKey)"level"].AsInt());
            Assert.False(old.TryGet((BundleKey)"level", out _));
        }

        [Fact]
        public async Task RenameWhoseSaveFailsKeepsTheStoredName()
        {
            var session = await StartNewPlayer();
            var tx = TransactionId.Generate();
            Rename(session, tx, "Neo");
            // Get does not fail here because the rename above stored this transaction.
            var stored = _players.FindTransaction(session.PlayerId, tx).Get();

            // Saving the same transaction again is refused, and so is the name that came with it.
            Assert.Throws<PersistenceConcurrencyException>(() =>
                new NamesUpdater(_players).UpdatePlayerName(session.PlayerId, stored, "Trinity"));

            // The refused save indexed neither name change: "Trinity" is absent and "Neo" still
            // maps to the player.
            Assert.False(_players.FindPlayerIdByName("Trinity").HasValue);
            Assert.Equal(session.PlayerId, _players.FindPlayerIdByName("Neo").GetOrElse(default(PlayerId)));
        }

        [Fact]
        public async Task CommandBeforeThePlayerExistsIsRejected()
        {
            // No auth record and no GetPlayer call, so no player exists for this session.
            var session = Start(new PlayerId("nobody"));

            Assert.Throws<MetaEngineException>(() => Rename(session, TransactionId.Generate(), "Neo"));
            Assert.False(session.IsExistPlayer());
        }
    }
}
