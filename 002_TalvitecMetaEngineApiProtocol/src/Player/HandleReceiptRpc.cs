/*
 * Request submitting a store purchase receipt together with its localized currency code and price.
 * The response returns the resulting transaction.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.Player
{
    public static class HandleReceiptRpc
    {
        [MessagePackObject]
        public sealed class Request
        {
            [Key(0)]
            public string Receipt { get; set; }

            [Key(1)]
            public string LocalizedIsoCurrencyCode { get; set; }

            /// <summary>
            /// Held as a double, not a decimal, so the price is stored as an inexact binary value.
            /// </summary>
            [Key(2)]
            public double LocalizedPrice { get; set; }
        }

        [MessagePackObject]
        public sealed class Response
        {
            [Key(0)]
            public Transaction Transaction { get; set; }
        }
    }
}
