/*
 * Pairs a request with a response. The request carries a transaction id string, a one-byte kind, a
 * type string and raw command bytes, and the response returns one Transaction. Both classes have a
 * parameterless constructor and a field-setting one, and their integer keys fix each field's
 * position in the MessagePack array.
 */
using MessagePack;
namespace Talvitec.Meta.Engine.Api.Protocol.Player
{
    public static class ExecuteCommandRpc
    {
        [MessagePackObject]
        public sealed class Request
        {
            public Request()
            {
            }

            /// <summary>
            /// Stores the arguments as given, with no checks; the byte array is kept by reference.
            /// </summary>
            public Request(string transactionId, byte commandSerializationKind, string commandType, byte[] commandBytes)
            {
                TransactionId = transactionId;
                CommandSerializationKind = commandSerializationKind;
                CommandType = commandType;
                CommandBytes = commandBytes;
            }

            [Key(0)]
            public string TransactionId { get; set; }

            [Key(1)]
            public byte CommandSerializationKind { get; set; }

            [Key(2)]
            public string CommandType { get; set; }

            [Key(3)]
            public byte[] CommandBytes { get; set; }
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
