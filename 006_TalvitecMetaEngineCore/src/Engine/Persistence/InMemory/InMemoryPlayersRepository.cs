/*
 * Stores each player's transactions, last snapshot and display name in memory, behind one lock on
 * _playersById that also guards _playerNames. SaveTransaction is the only path that appends
 * transactions or sets names. It creates a player's holder on first use and rejects repeated
 * player versions or transaction ids. Lookups search by exact name, by name fragment or id, by id,
 * or by transaction, and can page through a player's transactions in insertion order. SaveSnapshot
 * only replaces the stored snapshot, and Delete or DeleteAll remove players from both maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Admin;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Persistence.InMemory
{
    public sealed class InMemoryPlayersRepository : IPlayersRepository
    {
        public Maybe<PlayerId> FindPlayerIdByName(string name)
        {
            lock (_playersById)
            {
                // This is a linear scan with case-sensitive equality, returning the first match in
                // dictionary enumeration order.
                foreach (var (playerId, playerName) in _playerNames)
                {
                    if (playerName == name)
                    {
                        return Maybe.Some(playerId);
                    }
                }
            }

            return Maybe.None<PlayerId>();
        }
        
        public IReadOnlyCollection<FoundPlayer> FindPlayerByNamePart(string playerNamePart, int limit)
        {
            lock (_playersById)
            {
                var res = new List<FoundPlayer>();
                foreach (var (playerId, playerName) in _playerNames)
                {
                    // Either a case-insensitive substring of the name matches, or the whole id
                    // matches case-insensitively.
                    if (playerName.Contains(playerNamePart, StringComparison.InvariantCultureIgnoreCase) ||
                        playerId.Value.Equals(playerNamePart, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A name is only written after a transaction is added to that player's
                        // holder under the same lock, so the holder exists and Min and Max see at
                        // least one transaction.
                        var playerHolder = _playersById[playerId];
                        var createdAt = playerHolder.Transactions.Min(t => t.CreatedAt);
                        var lastUpdateAt = playerHolder.Transactions.Max(t => t.CreatedAt);
                        res.Add(new FoundPlayer(playerId, playerName, createdAt, lastUpdateAt));
                    }
                }

                // The limit is applied after every matching player has been collected.
                return res.Take(limit).ToArray();
            }
        }

        public Maybe<PersistedPlayer> FindPlayerById(PlayerId playerId) {
            lock (_playersById) {
                if (!_playersById.TryGetValue(playerId, out var holder)) {
                    return Maybe.None<PersistedPlayer>();
                }
                // The snapshot is always None here, even when LastSnapshot has been set by
                // SaveSnapshot. A player created only through SaveSnapshot is returned with an
                // empty transaction list.
                return Maybe.Some(new PersistedPlayer(Maybe<Versioned<PlayerSnapshot>>.None, holder.Transactions));
            }
        }

        public Maybe<Transaction> FindTransaction(PlayerId playerId, TransactionId transactionId) {
            lock (_playersById) {
                if (!_playersById.TryGetValue(playerId, out var holder)) {
                    return Maybe.None<Transaction>();
                }
                var transaction = holder.Transactions.FirstOrDefault(a => a.Id == transactionId);
                if (transaction == null) {
                    return Maybe.None<Transaction>();
                }
                return Maybe.Some(transaction);
            }
        }

        public PlayerTransactionsPage FindTransactions(PlayerId playerId, int pageNumber, int pageSize) {
            Ensure.That(pageNumber > 0, "Page number should be > 0");
            lock (_playersById) {
                if (!_playersById.TryGetValue(playerId, out var holder)) {
                    return new PlayerTransactionsPage(pageNumber, Array.Empty<Transaction>(), 0);
                }
                var total = holder.Transactions.Count;
                // Pages are one-based and follow insertion order. Page 2 of size 10 skips 10
                // transactions and takes the next 10. An unknown player gets an empty page with a
                // total of 0.
                var transactions = holder.Transactions.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
                return new PlayerTransactionsPage(pageNumber, transactions, total);
            }
        }

        public void SaveTransaction(PlayerId playerId, IReadOnlyCollection<ITransactionOperation> operations) {
            Transaction transaction = null;
            UpdatePlayerNameOperation nameUpdate = null;
            // If several operations of one kind are present, the last one wins.
            foreach (var op in operations) {
                if (op is SaveTransactionOperation st) {
                    transaction = st.Transaction;
                }
                if (op is UpdatePlayerNameOperation un) {
                    nameUpdate = un;
                }
            }
            
            transaction = Ensure.NotNull(transaction, nameof(transaction));
            lock (_playersById) {
                if (!_playersById.TryGetValue(playerId, out var holder)) {
                    holder = new Holder();
                    _playersById.Add(playerId, holder);
                }
                // Both duplicate checks run before anything is stored, so a rejected call leaves
                // the holder unchanged. An empty holder created just above does remain in
                // _playersById.
                if (holder.Transactions.Any(a => a.PlayerVersion == transaction.PlayerVersion)) {
                    Log.E($"Player with specified version was stored early (" +
                                         $"player_id={playerId}," +
                                         $"player_version={transaction.PlayerVersion}," +
                                         $"transaction_id={transaction.Id})");
                    throw new PersistenceConcurrencyException("Player with specified version was stored early.");
                }
                if (holder.Transactions.Any(a => a.Id == transaction.Id)) {
                    Log.E($"Player transaction with specified identifier was stored early (" +
                          $"player_id={playerId}," +
                          $"player_version={transaction.PlayerVersion}," +
                          $"transaction_id={transaction.Id})");
                    throw new PersistenceConcurrencyException("Player transaction with specified identifier was stored early.");
                }
                holder.Transactions.Add(transaction);
                if (nameUpdate != null) {
                    // The name changes only after the transaction has been accepted, inside the
                    // same lock.
                    _playerNames[playerId] = nameUpdate.NewPlayerName;
                }
            }
        }

        public void SaveSnapshot(PlayerId playerId, PlayerSnapshot snapshot, Transaction transaction) {
            lock (_playersById) {
                if (!_playersById.TryGetValue(playerId, out var holder)) {
                    holder = new Holder();
                    _playersById.Add(playerId, holder);
                }
                // The previous snapshot is replaced, and its version is taken from the
                // transaction's PlayerVersion. The transaction itself is not appended.
                holder.LastSnapshot = new Versioned<PlayerSnapshot>(snapshot, transaction.PlayerVersion);
            }
        }

        public Task Delete(PlayerId playerId) {
            lock (_playersById) {
                // Removing an id that is not present does nothing.
                _playersById.Remove(playerId);
                _playerNames.Remove(playerId);
                return Task.CompletedTask;
            }
        }

        public Task DeleteAll() {
            lock (_playersById) {
                _playersById.Clear();
                _playerNames.Clear();
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Transactions keep their append order. CreatedAt and LastUpdateAt read the first and last
        /// entries by position and throw on an empty list.
        /// </summary>
        private class Holder {
            public readonly List<Transaction> Transactions;
            public Versioned<PlayerSnapshot> LastSnapshot;
            public DateTime CreatedAt => Transactions[0].CreatedAt;
            public DateTime LastUpdateAt => Transactions[Transactions.Count - 1].CreatedAt;

            public Holder() {
                Transactions = new List<Transaction>();
            }
        }

        private static readonly ILog Log = LogManager.Create<InMemoryPlayersRepository>();

        private readonly Dictionary<PlayerId, Holder> _playersById = new Dictionary<PlayerId, Holder>();
        private readonly Dictionary<PlayerId, string> _playerNames = new Dictionary<PlayerId, string>();
    }
}
