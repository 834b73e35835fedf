/*
 * Immutable record of cached config chunks: the config version and split id they belong to, the
 * chunk count saved with them, and the chunk byte arrays themselves.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Client
{
    public class StoredChunks
    {
        public readonly Version Version;
        public readonly string SplitId;
        public readonly int ChunksCount;
        public readonly IReadOnlyList<byte[]> Chunks;

        public StoredChunks(Version version, string splitId, int chunksCount, IReadOnlyList<byte[]> chunks)
        {
            Version = version;
            SplitId = splitId;
            ChunksCount = chunksCount;
            Chunks = chunks;
        }
    }
}
