/*
 * Gives typed read and write access to the game settings that matchmaking stores in a key-value
 * bundle, each setting under a fixed key. It uses the same read/write split as StrongBundle, but
 * as a struct. Mutable keeps one Bundle as both reader and writer, so values set through it can be
 * read back at once. Readonly keeps only a snapshot and leaves the writer null, so every setter
 * throws MetaEngineException. Most getters read through Get; only the squad league rating is
 * optional and goes through Find.
 */
using System;
using Talvitec.Jas.Meta.Model;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Jas.Shared.MatchMaking {
    /// <summary>
    /// Keys for client version, ping port and region, kept apart from GameData's own keys.
    /// </summary>
    public static class Constants {
        public static readonly BundleKey SupportedClientVersion = BundleKey.ValueOf("supported_client_version");
        public static readonly BundleKey GameServerPingPort = BundleKey.ValueOf("ping_port");
        public static readonly BundleKey GameServerRegion = BundleKey.ValueOf("region");
    }


    /// <summary>
    /// Copies of this struct share the same bundle reference, so a write through any copy lands in
    /// one bundle. default(GameData) has a null reader, so instances must come from Mutable or
    /// Readonly.
    /// </summary>
    public readonly struct GameData {
        public static readonly BundleKey GameModeKey = BundleKey.ValueOf("game_mode");
        public static readonly BundleKey GameMapKey = BundleKey.ValueOf("game_map");
        public static readonly BundleKey GameMinPlayersKey = BundleKey.ValueOf("game_min_players");
        public static readonly BundleKey GameMaxPlayersKey = BundleKey.ValueOf("game_max_players");
        public static readonly BundleKey GameWaitPlayersTimeKey = BundleKey.ValueOf("game_wait_time");
        public static readonly BundleKey GameStartAutomaticallyKey = BundleKey.ValueOf("game_start_auto");
        public static readonly BundleKey GameConfigVersionKey = BundleKey.ValueOf("game_config");
        public static readonly BundleKey GameSquadLeagueRatingKey = BundleKey.ValueOf("squad_lr");

        private readonly IBundleValueProvider _read;
        private readonly Bundle? _write;

        public static GameData Mutable(Bundle bundle)
            => new GameData(bundle);
        
        public static GameData Readonly(BundleSnapshot snapshot)
            => new GameData(snapshot);


        private GameData(Bundle bundle) {
            _write = bundle;
            _read = bundle;
        }

        private GameData(BundleSnapshot bundle) {
            _write = null;
            _read = bundle;
        }

        /// <summary>
        /// The mode is stored as its Code string, so a mode survives a round trip only if
        /// GameMode.Parse accepts what Code returns.
        /// </summary>
        public GameMode Mode {
            get => GameMode.Parse(Get(GameModeKey).AsString());
            set => Set(GameModeKey, value.Code);
        }


        public string Map {
            get => Get(GameMapKey).AsString();
            set => Set(GameMapKey, value);
        }

        public int MinPlayersCount {
            get => Get(GameMinPlayersKey).AsInt();
            set => Set(GameMinPlayersKey, value);
        }

        public int MaxPlayersCount {
            get => Get(GameMaxPlayersKey).AsInt();
            set => Set(GameMaxPlayersKey, value);
        }

        public TimeSpan WaitPlayerTime {
            get => Get(GameWaitPlayersTimeKey).AsTimeSpan();
            set => Set(GameWaitPlayersTimeKey, value);
        }

        public bool StartAutomatically {
            get => Get(GameStartAutomaticallyKey).AsBool();
            set => Set(GameStartAutomaticallyKey, value);
        }

        /// <summary>
        /// Only the version's int Value is stored, and a new Version is rebuilt from it on each
        /// read.
        /// </summary>
        public Version GameConfigVersion {
            get => new Version(Get(GameConfigVersionKey).AsInt());
            set => Set(GameConfigVersionKey, value.Value);
        }

        public Maybe<int> SquadMatchMakingLeagueRating {
            get => Find(GameSquadLeagueRatingKey).Map(rating => rating.AsInt());
            set {
                // This check is needed because the clear branch below calls Remove directly and
                // never passes through Set's own check.
                if (_write == null) throw new MetaEngineException("GameData is readonly");
                if (value.TryGet(out int lr))
                    Set(GameSquadLeagueRatingKey, lr);
                else
                    _write.Remove(GameSquadLeagueRatingKey);
            }
        }

        private Maybe<BundleValue> Find(BundleKey key) => _read.Find(key);

        private BundleValue Get(BundleKey key) => _read.Get(key);

        /// <summary>
        /// Int, bool, string and TimeSpan arguments from the setters reach here through implicit
        /// conversions to BundleValue.
        /// </summary>
        private void Set(BundleKey key, BundleValue value) {
            if (_write == null) throw new MetaEngineException("GameData is readonly");
            _write.Set(key, value);
        }
    }
}
