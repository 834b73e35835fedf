/*
 * Network message carrying one part of serialized entity state for a current frame against a delta
 * frame, with channel, flags and part numbering. Instances come from a per-thread pool through Get
 * or Clone and go back through Recycle, which keeps the byte buffer for reuse. ReadFrom and
 * WriteTo share one field order and must change together.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class NetSyncState : INetworkMessage, IRecyclable
    {
        /// <summary>
        /// ThreadStatic gives each thread its own stack, so pooling needs no locking, but an object
        /// recycled on a thread that never took one is dropped.
        /// </summary>
        [System.ThreadStatic]
        static Stack<NetSyncState> _pool;
        /// <summary>
        /// Set by Recycle and cleared by Get or Clone; a second Recycle on the same instance
        /// returns early, so it is never pushed twice.
        /// </summary>
        bool _recycled;

        public const byte HeaderSize = 38;
        /// <summary>
        /// Bit 0 of flags; CreateFlags(true) sets it and IsLzCompressed tests it.
        /// </summary>
        public const byte LzCompressedFlag = 1;

        public byte channel, flags;
        public uint currentFrame, deltaFrame, entitiesCount;
        public byte[] entitiesStateBytes;
        /// <summary>
        /// Number of meaningful bytes in entitiesStateBytes, which may be longer; as a ushort it
        /// caps one part's payload at 65535 bytes.
        /// </summary>
        public ushort entitiesStateLength;
        public byte partsCount, partNumber;

        public static NetSyncState Get()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            return result;
        }
        
        NetSyncState()
        {
        }

        public static byte CreateFlags(bool compressed)
        {
            byte result = 0;
            if (compressed)
                result |= LzCompressedFlag;
            return result;
        }

        public bool IsLzCompressed() => (flags & LzCompressedFlag) == LzCompressedFlag;

        /// <summary>
        /// Copies only the first entitiesStateLength bytes; a pooled result's buffer is reused when
        /// big enough and otherwise grown to exactly that length.
        /// </summary>
        public NetSyncState Clone()
        {
            var result = GetMessageFromPool();
			result._recycled = false;
			result.channel = channel;
			result.flags = flags;
			result.currentFrame = currentFrame;
			result.deltaFrame = deltaFrame;
			result.entitiesCount = entitiesCount;
			if (entitiesStateBytes == null) {
				result.entitiesStateBytes = null;
                result.entitiesStateLength = 0;
			}
			else {
                if (result.entitiesStateBytes == null) {
                    result.entitiesStateBytes = new byte[entitiesStateLength];
                }
                if (result.entitiesStateBytes.Length < entitiesStateLength)
                {
                    Array.Resize(ref result.entitiesStateBytes, entitiesStateLength);
                }
                Array.Copy(entitiesStateBytes, result.entitiesStateBytes, entitiesStateLength);
			    result.entitiesStateLength = entitiesStateLength;
            }
			result.partsCount = partsCount;
			result.partNumber = partNumber;
            return result;
        }

        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// A null buffer is allocated at the exact length; a too-small one is grown to twice the
        /// needed length, e.g. 300 incoming bytes into a 100-byte array gives 600, so later larger
        /// parts need fewer resizes.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            channel = reader.ReadByte();
            flags = reader.ReadByte();
            currentFrame = reader.ReadUInt();
            deltaFrame = reader.ReadUInt();
            entitiesCount = reader.ReadUInt();
            entitiesStateLength = reader.ReadUShort();
            if (entitiesStateBytes == null) {
                entitiesStateBytes = new byte[entitiesStateLength];
            }
            else if (entitiesStateBytes.Length < entitiesStateLength) {
                Array.Resize(ref entitiesStateBytes, entitiesStateLength * 2);
            }
            reader.ReadBytes(entitiesStateBytes, entitiesStateLength);
            partsCount = reader.ReadByte();
            partNumber = reader.ReadByte();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteByte(channel);
            writer.WriteByte(flags);
            writer.WriteUInt(currentFrame);
            writer.WriteUInt(deltaFrame);
            writer.WriteUInt(entitiesCount);
            {
				// With no buffer a zero length is written and the part bytes still follow, keeping
				// the layout the reader expects.
				if (entitiesStateBytes == null)
                {
                    writer.WriteUShort(0);
                    writer.WriteByte(partsCount);
                    writer.WriteByte(partNumber);
                    return;
                }
                writer.WriteUShort(entitiesStateLength);
            }
            {
                writer.WriteBytes(entitiesStateBytes, entitiesStateLength);
            }
            writer.WriteByte(partsCount);
            writer.WriteByte(partNumber);
        }

        public void Recycle()
        {
            //Different recipient objects contain IDs for one message object
            if (_recycled)
                return;

            entitiesStateLength = 0;
            ReturnToPool(this);
            _recycled = true;
        }

        static NetSyncState GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<NetSyncState>());
            return pool.Count > 0 ? pool.Pop() : new NetSyncState();
        }

        static void ReturnToPool(NetSyncState obj)
        {
            var pool = _pool;
            // Pushes while the stack holds 100 or fewer, so at most 101 wait; extras are left for
            // the garbage collector.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
