/*
 * Hands each thread one reused BitBufferSerializer, created on first use over a BitBuffer with
 * capacity argument 1024 << 6 = 65536. Each call clears that buffer, discarding earlier contents
 * on the thread.
 */
using System;
using NetStack.Serialization;

namespace Talvitec.Jas.Shared.Network.Serialization
{
    public static class BitBufferPool
    {
        [ThreadStatic]
        private static BitBufferSerializer s_serializer;

        public static BitBufferSerializer GetBitBuffer()
        {
            var serializer = s_serializer;
            if (serializer is null)
            {
                serializer = new BitBufferSerializer(new BitBuffer(1024 << 6));
                s_serializer = serializer;
            }
            
            serializer.BitBuffer.Clear();
            return serializer;
        }
    }
}
