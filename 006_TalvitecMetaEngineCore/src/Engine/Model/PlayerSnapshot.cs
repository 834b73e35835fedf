/*
 * Immutable player state produced by Player.CreateSnapshot and accepted by Player's constructors.
 * It also implements IPlayer, so its name and wallet can be read without building a live player.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class PlayerSnapshot : IPlayer
    {
        public readonly PlayerId Id;
        public readonly CharactersCollectionSnapshot Characters;

        public readonly Version GameConfigVersion;

        public readonly BundleSnapshot Internals;

        public readonly ItemsCollectionSnapshot Items;

        public PlayerSnapshot(PlayerId id, Version gameConfigVersion, BundleSnapshot internals,
            CharactersCollectionSnapshot characters, ItemsCollectionSnapshot items)
        {
            Id = id;
            Internals = internals;
            Characters = characters;
            Items = items;
            GameConfigVersion = gameConfigVersion;
            // A new Bundle wrapped around the internals snapshot backs the wallet, and is not
            // exposed anywhere else.
            var readonlyBundle = new Bundle(internals);
            Wallet = new Wallet(() => readonlyBundle / Player.WalletPath);
        }

        public string Name => Internals.Get(Player.PlayerNameKey).AsString();

        public IWallet Wallet { get; }

        /// <summary>
        /// Returns Maybe instead of reading the name directly, for snapshots where no name was ever
        /// set.
        /// </summary>
        internal Maybe<string> NameOpt => Internals.FindAsString(Player.PlayerNameKey);
    }
}
