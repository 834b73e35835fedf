/*
 * Stored player state: an optional versioned snapshot plus the transactions saved with it. Both
 * version properties use the snapshot only when there are no transactions; otherwise they take the
 * last transaction's values.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class PersistedPlayer
    {
        public readonly Maybe<Versioned<PlayerSnapshot>> Snapshot;
        public readonly IReadOnlyCollection<Transaction> Transactions;

        public PersistedPlayer(Maybe<Versioned<PlayerSnapshot>> snapshot, IReadOnlyCollection<Transaction> transactions)
        {
            Snapshot = snapshot;
            Transactions = transactions;
        }

        public Version GameConfigVersion
        {
            get
            {
                if (Snapshot.TryGet(out var snapshotVersioned) && Transactions.Count == 0)
                {
                    return snapshotVersioned.Value.GameConfigVersion;
                }

                return GetLastTransaction().GameConfigVersion;
            }
        }

        public Version PlayerVersion
        {
            get
            {
                // Example: a snapshot at version 5 with transactions at versions 6 and 7 reports
                // 7.
                if (Snapshot.TryGet(out var snapshotVersioned) && Transactions.Count == 0)
                {
                    return snapshotVersioned.Version;
                }

                return GetLastTransaction().PlayerVersion;
            }
        }

        /// <summary>
        /// Takes the final element directly when the collection is a list, and otherwise walks it
        /// with Last(). With no transactions both paths throw, so a player with neither a snapshot
        /// nor transactions has no versions to report.
        /// </summary>
        private Transaction GetLastTransaction()
        {
            return Transactions is IReadOnlyList<Transaction> readOnlyList
                ? readOnlyList[readOnlyList.Count - 1]
                : Transactions.Last();
        }
    }
}
