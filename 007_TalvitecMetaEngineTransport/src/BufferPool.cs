/*
 * Hands out segments of exactly the requested length over pooled arrays that may be longer,
 * logging a warning when a request exceeds the configured threshold.
 */
using System;
using System.Buffers;

using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Transport
{
    public sealed class BufferPool
    {
        private static readonly ILog Log = LogManager.Create<BufferPool>();

        private readonly ArrayPool<byte> _arrayPool;
        private readonly int             _warnThreshold;

        public BufferPool(ArrayPool<byte> pool, int lengthWarningThreshold)
        {
            _arrayPool     = pool;
            _warnThreshold = lengthWarningThreshold;
        }

        public ArraySegment<byte> Rent(int length)
        {
            if (length > _warnThreshold) Log.W("Rent a huge array of length " + length);

            return new ArraySegment<byte>(_arrayPool.Rent(length), 0, length);
        }

        /// <summary>
        /// The whole underlying array goes back to the pool, whatever the segment's offset and
        /// count.
        /// </summary>
        public void Return(ArraySegment<byte> buffer) { _arrayPool.Return(buffer.Array!); }
    }
}
