/*
 * Keeps game configs in memory, keyed by version, along with each saved version's parts and an
 * audit history of the changes. The constructor seeds a config, or the repository starts empty.
 * SaveGameConfig moves the current version forward and records the config, its parts and a history
 * entry together. Reads then pick a version from those stores: GetGameConfig by exact version,
 * FindUpdateAfter against the current one, FindCurrentGameConfigWithParts by the highest version
 * with parts, and GetPart by version and name. A seeded config has no parts entry, so
 * FindCurrentGameConfigWithParts returns None until the first save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Services;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Meta.Engine.Core.Engine.Persistence.InMemory {

    public sealed class InMemoryGameConfigRepository : IGameConfigRepository {

        public InMemoryGameConfigRepository() {
        }

        public InMemoryGameConfigRepository(Versioned<GameConfig> gameConfig) {
            _gameConfig = gameConfig;
            _gameConfigs.Add(gameConfig.Version, gameConfig.Value);
        }

        public GameConfig GetGameConfig(Version configVersion) {
            // An unknown version throws rather than returning None, so callers must ask only for
            // versions they already know exist.
            if (!_gameConfigs.TryGetValue(configVersion, out var result)) {
                throw new InvalidOperationException($"Game config not found (requested_version={configVersion.Value})");
            }

            return result;
        }

        public Maybe<Versioned<GameConfig>> FindUpdateAfter(Maybe<Version> knownVersion) {
            // This check runs before _gameConfig is read, because _gameConfig is only assigned
            // once a config has been added.
            if (_gameConfigs.Count == 0) {
                return Maybe<Versioned<GameConfig>>.None;
            }

            if (!knownVersion.TryGet(out var kv)) {
                return Maybe.Some(_gameConfig);
            }

            // For example, if the caller knows 3 and the current version is 5, config 5 is
            // returned. If the caller already knows 5, the result is None.
            if (kv < _gameConfig.Version) {
                return Maybe.Some(_gameConfig);
            }

            return Maybe.None<Versioned<GameConfig>>();
        }

        public void SaveGameConfig(GameConfigWithParts gameConfig, GameConfigChangeSet changeSet) {
            // The new version must be strictly greater than the current one. With current version
            // 4, saving 4 throws. This also keeps the Add calls below from meeting a duplicate
            // key.
            if (changeSet.Version.Value <= _gameConfig.Version.Value) {
                throw new InvalidOperationException("Version can't be less or equal then actual config version.");
            }

            _gameConfig = new Versioned<GameConfig>(gameConfig.Config, changeSet.Version);
            _gameConfigs.Add(changeSet.Version, gameConfig.Config);
            _parts.Add(changeSet.Version, gameConfig.Parts);
            _history.Add(
                new GameConfigHistoryEntryV2(
                    changeSet.Version,
                    changeSet.Timestamp,
                    changeSet.Author,
                    changeSet.Actions.Select(a => new GameConfigHistoryEntryV2.Part(
                        a.PartName,
                        a.Action,
                        gameConfig.Parts.SingleOrDefault(p => p.Model.Name == a.PartName)?.Name
                        )).ToList()
                    )
                );
        }

        public Maybe<Versioned<GameConfigWithParts>> FindCurrentGameConfigWithParts() {
            if (_parts.Count == 0) {
                return Maybe<Versioned<GameConfigWithParts>>.None;
            }

            // The newest version that has parts is chosen, and the config is read under that same
            // version, since SaveGameConfig fills both dictionaries together.
            var version = _parts.Max(kv => kv.Key);
            var result = _gameConfigs[version];
            var resultParts = _parts[version];

            return
                Maybe.Some(
                    new Versioned<GameConfigWithParts>(
                        new GameConfigWithParts(result, resultParts),
                        version)
                    );
        }

        public Task<GameConfigPart> GetPart(string partName, Version partVersion) {
            try {
                if (!_parts.TryGetValue(partVersion, out var parts)) {
                    // Calling Single on an empty sequence throws InvalidOperationException for an
                    // unknown version. The catch below turns that into a faulted task.
                    Array.Empty<int>().Single();
                }

                return Task.FromResult(
                    parts
                    .Where(mds => mds.Model.Name.Equals(partName, StringComparison.InvariantCultureIgnoreCase))
                    .Select(mds => mds.Model)
                    .Single()
                    );
            }
            catch (Exception e) {
                return Task.FromException<GameConfigPart>(e);
            }
        }

        /// <summary>
        /// Pages are zero-based and newest first. Page 0 of size 10 returns the ten highest
        /// versions, and the total is always the full history count.
        /// </summary>
        public Task<GameConfigHistoryPage> GetHistoryV2(int pageNumber, int pageSize) {
            return Task.FromResult(
                new GameConfigHistoryPage(
                    _history.Count,
                    _history
                        .OrderByDescending(e => e.Version)
                        .Skip((pageNumber) * pageSize)
                        .Take(pageSize)
                        .ToList()
                    )
                );
        }

        /// <summary>
        /// Holds the latest saved version and is returned directly by FindUpdateAfter.
        /// </summary>
        private Versioned<GameConfig> _gameConfig;
        private readonly Dictionary<Version, GameConfig> _gameConfigs = new Dictionary<Version, GameConfig>();
        private readonly Dictionary<Version, IReadOnlyCollection<ModelDataSource<GameConfigPart>>> _parts =
            new Dictionary<Version, IReadOnlyCollection<ModelDataSource<GameConfigPart>>>();
        private readonly List<GameConfigHistoryEntryV2> _history = new List<GameConfigHistoryEntryV2>();
    }

}
