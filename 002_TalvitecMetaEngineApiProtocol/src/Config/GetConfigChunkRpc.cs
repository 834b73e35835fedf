using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.Config
{
    public static class GetConfigChunkRpc
    {
        [MessagePackObject]
        public sealed class Request
        {
            [Key(0)]
            public int Version { get; set; }

            [Key(1)]
            public int ChunkIndex { get; set; }
        }

        /// <summary>
        /// Chunk is one piece of the compressed config. The pieces of one SplitId, joined in index
        /// order, make the whole config.
        /// </summary>
        [MessagePackObject]
        public sealed class Response
        {
            [Key(0)]
            public string SplitId { get; set; }

            [Key(1)]
            public int ChunksCount { get; set; }

            [Key(2)]
            public byte[] Chunk { get; set; }
        }
    }
}
