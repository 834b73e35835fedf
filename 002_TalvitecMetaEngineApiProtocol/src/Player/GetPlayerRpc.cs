/*
 * The request has no fields; the response returns a player id string and a PlayerSnapshotDto.
 */
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;
namespace Talvitec.Meta.Engine.Api.Protocol.Player
{
    public static class GetPlayerRpc
    {
        /// <summary>
        /// Has no keys, so the message itself carries nothing that identifies the caller.
        /// </summary>
        [MessagePackObject]
        public sealed class Request
        {
        }

        [MessagePackObject]
        public sealed class Response
        {
            [Key(0)]
            public string PlayerId { get; set; }

            [Key(1)]
            public PlayerSnapshotDto PlayerSnapshot { get; set; }
        }
    }
}
