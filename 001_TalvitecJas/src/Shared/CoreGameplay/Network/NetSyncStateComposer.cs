/*
 * Reassembles sync state messages that arrive split into parts and unpacks LZ4-compressed
 * payloads. Add drops messages from frames older than the last one seen and keeps clones of the
 * parts of the current frame. Once it holds as many parts as a message announces, it sorts them by
 * part number, joins their payloads into one message and decodes it. Held parts are recycled when
 * a frame completes, fails, is superseded, or a single-part message arrives.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.Core.Commons;
using K4os.Compression.LZ4;

namespace Talvitec.Jas.Shared.CoreGameplay.Network
{
    public sealed class NetSyncStateComposer
    {
        private static readonly ILog Log = LogManager.CreateLog<NetSyncStateComposer>();

        private readonly List<NetSyncState> _parts = new List<NetSyncState>();
        /// <summary>
        /// Decoded output is written here before it is copied into the message, and the same buffer
        /// is reused on every decode.
        /// </summary>
        private readonly byte[] _lzCompressionBuffer = new byte[1048576];

        /// <summary>
        /// Starts at -1 so the first message of any frame at 0 or above is accepted.
        /// </summary>
        private int _lastReceivedFrame = -1;

        private static readonly PartsComparer PartsComparerInstance = new PartsComparer();

        public Maybe<NetSyncState> Add(NetSyncState message)
        {
            // A message of the same frame as the last one is still accepted, so further parts of
            // the current frame can arrive.
            if (message.currentFrame < _lastReceivedFrame)
            {
                return Maybe<NetSyncState>.None;
            }

            // Single-part messages skip assembly and are decoded on a clone, and any parts still
            // being collected are dropped.
            if (message.partsCount == 1)
            {
                _lastReceivedFrame = (int) message.currentFrame;
                var cloned = message.Clone();
                DecodeEntitiesData(cloned);
                RecycleParts();

                return Maybe<NetSyncState>.Some(cloned);
            }

            if (message.currentFrame > _lastReceivedFrame)
            {
                _lastReceivedFrame = (int) message.currentFrame;

                RecycleParts();
            }

            _parts.Add(message.Clone());

            // Completeness is judged by count alone: with partsCount 3, the first two parts return
            // None and the third triggers assembly.
            if (_parts.Count != message.partsCount)
            {
                return Maybe<NetSyncState>.None;
            }

            _parts.Sort(PartsComparerInstance);

            var result = NetSyncState.Get();
            result.channel = message.channel;
            result.flags = message.flags;
            result.currentFrame = message.currentFrame;
            result.deltaFrame = message.deltaFrame;
            result.entitiesCount = message.entitiesCount;
            result.partNumber = 1;
            result.partsCount = 1;
            result.entitiesStateBytes ??= new byte[2048];
            result.entitiesStateLength = 0;

            // previousPartLength is where the current part is written and lastCopiedPosition is
            // where it ends. With parts of 1000, 1200 and 300 bytes, the second part goes at 1000.
            // It grows the 2048-byte buffer to 4400 because 2200 exceeds it, and the total length
            // becomes 2500.
            var previousPartLength = 0;
            var lastCopiedPosition = 0;
            for (var i = 0; i < _parts.Count; i++)
            {
                var part = _parts[i];
                lastCopiedPosition += part.entitiesStateLength;

                if (result.entitiesStateBytes.Length < lastCopiedPosition)
                {
                    Array.Resize(ref result.entitiesStateBytes, lastCopiedPosition * 2);
                }

                Array.Copy(part.entitiesStateBytes, 0, result.entitiesStateBytes, previousPartLength,
                    part.entitiesStateLength);
                previousPartLength = lastCopiedPosition;
            }

            result.entitiesStateLength = (ushort) lastCopiedPosition;

            // On failure both the held parts and the assembled message are recycled, and None is
            // returned.
            var success = DecodeEntitiesData(result);
            if (success)
            {
                RecycleParts();
                
                return Maybe<NetSyncState>.Some(result);
            }

            RecycleParts();
            result.Recycle();

            return Maybe<NetSyncState>.None;
        }

        /// <summary>
        /// Any exception from decoding is logged and reported as false, so a bad packet is dropped
        /// instead of being thrown to the caller.
        /// </summary>
        private bool DecodeEntitiesData(NetSyncState message)
        {
            try
            {
                return DecodeEntitiesDataInternal(message);
            }
            catch (Exception e)
            {
                Log.Error(e, "Unexpected error on decode LZ compressed data. Packed will skipped.");
                return false;
            }
        }

        private bool DecodeEntitiesDataInternal(NetSyncState message)
        {
            if (!message.IsLzCompressed())
            {
                return true;
            }

            var length = LZ4Codec.Decode(message.entitiesStateBytes, 0, message.entitiesStateLength,
                _lzCompressionBuffer, 0, _lzCompressionBuffer.Length);

            // Grows the message buffer to twice the decoded length when the buffer is too small.
            if (message.entitiesStateBytes.Length < length)
            {
                Array.Resize(ref message.entitiesStateBytes, length * 2);
            }

            Array.Copy(_lzCompressionBuffer, message.entitiesStateBytes, length);
            message.entitiesStateLength = (ushort) length;
            // Resets every flag bit once the payload holds decoded bytes.
            message.flags = 0;

            return true;
        }

        private void RecycleParts()
        {
            var parts = _parts;
            var partCount = parts.Count;
            if (partCount == 0)
            {
                return;
            }

            for (var i = 0; i < partCount; i++)
            {
                var part = parts[i];
                part.Recycle();
            }

            parts.Clear();
        }

        private class PartsComparer : IComparer<NetSyncState>
        {
            public int Compare(NetSyncState x, NetSyncState y)
            {
                return x.partNumber.CompareTo(y.partNumber);
            }
        }
    }
}
