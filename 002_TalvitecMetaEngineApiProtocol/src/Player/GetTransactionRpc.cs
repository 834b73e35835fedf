/*
 * Has the same shape as FindTransactionRpc: the request sends a transaction id string and the
 * response returns one Transaction. Unlike FindTransactionRpc, its Response has a case in the
 * resolver helper, under key 64.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;
using MessagePack;
namespace Talvitec.Meta.Engine.Api.Protocol.Player
{
    public static class GetTransactionRpc
    {
        [MessagePackObject]
        public sealed class Request
        {
            public Request()
            {
            }

            /// <summary>
            /// Keeps only the Value string of the TransactionId.
            /// </summary>
            public Request(TransactionId transactionId)
            {
                TransactionId = transactionId.Value;
            }

            [Key(0)] public string TransactionId { get; set; }
        }

        [MessagePackObject]
        public sealed class Response
        {
            public Response()
            {
            }

            public Response(Transaction transaction)
            {
                Transaction = transaction;
            }

            [Key(0)]
            public Transaction Transaction { get; set; }
        }
    }
}
