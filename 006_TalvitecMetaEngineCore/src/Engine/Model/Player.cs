/*
 * Live player model built from a snapshot and an event log. The main constructor creates a root
 * events context, binds the internals bundle, and builds the characters and items collections over
 * that same context and bundle. It then replays the events with the registry in restore mode. The
 * player's name and wallet both live in the internals bundle, and CreateSnapshot captures
 * internals, characters and items together with the game config version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class Player : IPlayer
    {
        /// <summary>
        /// Context path under which the internals bundle is bound, alongside the "items" path that
        /// ItemsCollection binds.
        /// </summary>
        private static readonly EventPathPart GlobalsPath = EventPathPart.ValueOf("__internals");

        /// <summary>
        /// Key of the wallet's sub-bundle. It is internal so that PlayerSnapshot can build its
        /// wallet from the same location.
        /// </summary>
        internal static readonly BundleKey WalletPath = BundleKey.ValueOf("__wallet");

        public static readonly BundleKey PlayerNameKey = (BundleKey)"player_name";
        private readonly Bundle _internals;

        public readonly PlayerId Id;

        public readonly Versioned<GameConfig> GameConfig;

        public readonly CharactersCollection Characters;

        public readonly ItemsCollection Items;

        public Player(PlayerId id, Versioned<GameConfig> gameConfig, EventsRegistry registry)
            : this(
                id,
                gameConfig,
                registry,
                BundleSnapshot.Empty,
                CharactersCollectionSnapshot.Empty,
                ItemsCollectionSnapshot.Empty,
                Enumerable.Empty<EventEnvelope>())
        {
        }

        public Player(PlayerId id, Versioned<GameConfig> gameConfig, EventsRegistry registry,
            PlayerSnapshot snapshot, IEnumerable<EventEnvelope> events)
            : this(
                id,
                gameConfig,
                registry,
                snapshot.Internals,
                snapshot.Characters,
                snapshot.Items,
                events)
        {
        }

        public Player(PlayerId id, Versioned<GameConfig> gameConfig, EventsRegistry registry,
            PlayerSnapshot snapshot)
            : this(id, gameConfig, registry, snapshot, Enumerable.Empty<EventEnvelope>())
        {
        }

        public Player(
            PlayerId id,
            Versioned<GameConfig> gameConfig,
            EventsRegistry registry,
            BundleSnapshot internalsSnapshot,
            CharactersCollectionSnapshot charactersSnapshot,
            ItemsCollectionSnapshot itemsSnapshot,
            IEnumerable<EventEnvelope> events)
        {
            var context = EventsContext.Root(registry);
            var internals = new Bundle(internalsSnapshot);
            context.Bind(GlobalsPath, internals);
            Id = id;
            GameConfig = gameConfig;
            _internals = internals;
            Characters = new CharactersCollection(context, gameConfig.Value, internals, charactersSnapshot);
            Items = new ItemsCollection(context, gameConfig.Value, internals, itemsSnapshot);
            // The wallet receives a function rather than a bundle, so `_internals / WalletPath` is
            // evaluated each time the wallet calls it.
            Wallet = new Wallet(() => _internals / WalletPath);
            // Replay starts only after the internals and both collections are bound, and runs with
            // the registry in restore mode, which is switched off again afterwards.
            registry.EnableRestoreMode();
            foreach (var e in events)
            {
                registry.Replay(e);
            }

            registry.DisableRestoreMode();
        }

        /// <summary>
        /// Checks whether the key is present without reading its value; the Name getter reads it
        /// directly.
        /// </summary>
        internal bool IsPlayerNameSet => _internals.TryGet(PlayerNameKey, out _);

        public string Name
        {
            get => _internals.Get(PlayerNameKey).AsString();
            // Blank names are rejected before anything is written.
            set => _internals[PlayerNameKey] = Ensure.NotBlank(value, nameof(value));
        }

        public Wallet Wallet { get; }

        IWallet IPlayer.Wallet => Wallet;

        public PlayerSnapshot CreateSnapshot()
        {
            // Only the game config's version is recorded, not the config itself.
            return new PlayerSnapshot(
                Id,
                GameConfig.Version,
                _internals.CreateSnapshot(),
                Characters.CreateSnapshot(),
                Items.CreateSnapshot());
        }
    }
}
