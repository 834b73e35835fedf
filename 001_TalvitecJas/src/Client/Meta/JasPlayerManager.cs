/*
 * Wraps the meta API so that player calls return a JasPlayer instead of a raw snapshot. Each
 * method awaits the API, then CreateJasPlayer pairs the snapshot with the current game config. The
 * game-specific form of that config is cached and rebuilt only when the config version changes.
 */
using System.Threading.Tasks;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine.Purchasing;

namespace Talvitec.Jas.Client.Meta
{
    public sealed class JasPlayerManager
    {
        private static readonly ILog Log = LogManager.CreateLog<JasPlayerManager>();

        private readonly IMetaApi                        _metaApi;
        private          Versioned<JasGameConfig>        _jasConfig;

        public JasPlayerManager(IMetaApi metaApi)
        {
            _metaApi = metaApi;
        }
        
        public bool HasConnection => _metaApi.HasConnection;

        /// <summary>
        /// Logs the authorized player id before wrapping. Bind, by contrast, returns the API's bool
        /// unchanged and builds no player.
        /// </summary>
        public async Task<JasPlayer> Auth(AuthFactors authFactors)
        {
            var playerSnapshot = await _metaApi.Auth(authFactors);
            Log.Debug($"Player authorized (player_id={playerSnapshot.Id.Value})");
            return CreateJasPlayer(playerSnapshot);
        }

        public async Task<bool> Bind(AuthFactors authFactors)
        {
            var result = await _metaApi.Bind(authFactors);
            Log.Debug($"Player bind result ({result})");
            return result;
        }

        public async Task<JasPlayer> Get(bool forceSync = false)
        {
            var playerSnapshot = await _metaApi.Get(forceSync);
            return CreateJasPlayer(playerSnapshot);
        }

        public async Task<JasPlayer> ExecuteCommand<T>(T command, string transactionId = null) where T : ICommand
        {
            var playerSnapshot = await _metaApi.ExecuteCommand(command, transactionId);
            return CreateJasPlayer(playerSnapshot);
        }

        public async Task<JasPlayer> Apply(TransactionId transactionId)
        {
            var playerSnapshot = await _metaApi.Apply(transactionId);
            return CreateJasPlayer(playerSnapshot);
        }

        public async Task<JasPlayer> HandlePurchase(Product product)
        {
            var playerSnapshot = await _metaApi.HandlePurchase(product);
            return CreateJasPlayer(playerSnapshot);
        }

        /// <summary>
        /// Compares versions on every call, so reads are cheap while the version is unchanged. For
        /// example, once the API moves from version 3 to 4, the next call rebuilds and stores the
        /// version 4 wrapper, and later calls return it.
        /// </summary>
        public Versioned<JasGameConfig> GetConfig()
        {
            var game = _metaApi.GetGameConfig();
            var jas = _jasConfig;
            if (game.Version != jas.Version)
            {
                jas = new Versioned<JasGameConfig>(JasGameConfig.CreateFrom(game.Value, false), game.Version);
                _jasConfig = jas;
            }

            return jas;
        }

        private JasPlayer CreateJasPlayer(PlayerSnapshot playerSnapshot)
        {
            // Fetches the config on every call, so each player is built against the version the
            // API holds at that moment.
            var gameConfig = GetConfig();
            // The Player is rebuilt from the snapshot with an empty event list and a fresh
            // registry, so it starts with no events from earlier calls.
            var player = new Player(
                playerSnapshot.Id,
                new Versioned<GameConfig>(gameConfig.Value.Source, gameConfig.Version),
                new EventsRegistry(true),
                playerSnapshot,
                System.Array.Empty<EventEnvelope>());
            // JasPlayer receives the same versioned config whose source went into the Player,
            // keeping both at one version.
            return new JasPlayer(player, gameConfig, null);
        }
    }
}
