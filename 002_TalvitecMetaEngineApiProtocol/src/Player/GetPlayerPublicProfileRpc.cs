/*
 * The request carries an array of player id strings. The response returns an array of nested
 * Player records, each holding an id, a name, an online flag and a BundleDto payload. Both classes
 * report the PlayerGetPublicProfile RpcCode.
 */
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;
namespace Talvitec.Meta.Engine.Api.Protocol.Player
{
    public static class GetPlayerPublicProfileRpc
    {
        [MessagePackObject]
        public class Request : IRpcCodeProvider
        {
            public RpcCode RpcCode() => global::Talvitec.Meta.Engine.Api.Protocol.RpcCode.PlayerGetPublicProfile;
            
            /// <summary>
            /// An array, so a single request can list several ids.
            /// </summary>
            [Key(0)]
            public string[] PlayerId { get; set; }
        }

        [MessagePackObject]
        public class Response : IRpcCodeProvider
        {
            public RpcCode RpcCode() => global::Talvitec.Meta.Engine.Api.Protocol.RpcCode.PlayerGetPublicProfile;
            
            [Key(0)]
            public Player[] FoundPlayers { get; set; }
            
            /// <summary>
            /// Nested inside Response, so the resolver helper lists Response.Player and Player[] as
            /// types of their own.
            /// </summary>
            [MessagePackObject]
            public class Player
            {
                [Key(0)]
                public string Id { get; set; }
                
                [Key(1)]
                public string Name { get; set; }
            
                [Key(2)]
                public bool IsOnline { get; set; }
                
                [Key(3)]
                public BundleDto Data { get; set; }
            }
        }
    }
}
