/*
 * Read-only holder for one page of transactions: the page number, that page's transactions, and a
 * separate total count, all set once by the constructor.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Persistence
{
    public sealed class PlayerTransactionsPage
    {
        public readonly int PageNumber;

        public readonly IReadOnlyCollection<Transaction> Transactions;
        
        public readonly int TransactionsTotalCount;

        public PlayerTransactionsPage(int pageNumber, IReadOnlyCollection<Transaction> transactions, int transactionsTotalCount)
        {
            PageNumber = pageNumber;
            Transactions = transactions;
            TransactionsTotalCount = transactionsTotalCount;
        }
    }
}
