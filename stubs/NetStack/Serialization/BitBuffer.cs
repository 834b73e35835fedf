// Stand-in for NetStack.Serialization.BitBuffer: a bit packer over 32-bit chunks. Booleans take one bit, bytes eight,
// unsigned integers a 7-bit varint, signed integers zig-zag then varint. ToArray/FromArray move the packed bits to and
// from bytes (little-endian, Length bytes); the buffer grows as needed.
using System;

namespace NetStack.Serialization
{
    public class BitBuffer
    {
        private uint[] chunks;
        private int nextPosition;
        private int readPosition;

        public BitBuffer(int capacity = 375)
        {
            chunks = new uint[Math.Max(2, capacity)];
        }

        /// <summary>The number of bytes the packed bits take (what ToArray writes).</summary>
        public int Length => (nextPosition + 7) >> 3;

        public void Clear()
        {
            nextPosition = 0;
            readPosition = 0;
        }

        private void EnsureChunks(int count)
        {
            if (count > chunks.Length) Array.Resize(ref chunks, Math.Max(count, chunks.Length * 2));
        }

        public void Add(int numBits, uint value)
        {
            if (numBits < 1 || numBits > 32) throw new ArgumentOutOfRangeException(nameof(numBits));
            var index = nextPosition >> 5;
            var used = nextPosition & 31;
            EnsureChunks(index + 2);
            var mask = numBits == 32 ? uint.MaxValue : (1u << numBits) - 1u;
            var kept = chunks[index] & (uint)((1UL << used) - 1UL);
            var result = kept | ((ulong)(value & mask) << used);
            chunks[index] = (uint)result;
            chunks[index + 1] = (uint)(result >> 32);
            nextPosition += numBits;
        }

        public uint Read(int numBits)
        {
            if (numBits < 1 || numBits > 32) throw new ArgumentOutOfRangeException(nameof(numBits));
            if (readPosition + numBits > nextPosition)
                throw new InvalidOperationException("Read past the end of the bit buffer");
            var index = readPosition >> 5;
            var used = readPosition & 31;
            var scratch = (ulong)chunks[index];
            if (index + 1 < chunks.Length) scratch |= (ulong)chunks[index + 1] << 32;
            var mask = numBits == 32 ? uint.MaxValue : (1u << numBits) - 1u;
            readPosition += numBits;
            return (uint)(scratch >> used) & mask;
        }

        /// <summary>
        /// Only the packed bits are written here; NetStack's ToArray first appends one set bit as
        /// an end marker, and its FromArray uses the last byte's highest set bit to find the end,
        /// so byte counts and readable lengths can differ from this stub.
        /// </summary>
        public int ToArray(byte[] data)
        {
            var length = Length;
            if (data.Length < length) throw new ArgumentException("The array is too small for the buffer's " + length + " bytes", nameof(data));
            for (var i = 0; i < length; i++) data[i] = (byte)(chunks[i >> 2] >> ((i & 3) << 3));
            return length;
        }

        public void FromArray(byte[] data, int offset, int length)
        {
            if (length < 0 || offset < 0 || offset + length > data.Length) throw new ArgumentOutOfRangeException(nameof(length));
            var count = (length + 3) >> 2;
            EnsureChunks(count + 1);
            Array.Clear(chunks, 0, count + 1);
            for (var i = 0; i < length; i++) chunks[i >> 2] |= (uint)data[offset + i] << ((i & 3) << 3);
            nextPosition = length << 3;
            readPosition = 0;
        }

        public BitBuffer AddBool(bool value)
        {
            Add(1, value ? 1u : 0u);
            return this;
        }

        public bool ReadBool() => Read(1) == 1;

        public BitBuffer AddByte(byte value)
        {
            Add(8, value);
            return this;
        }

        public byte ReadByte() => (byte)Read(8);

        public BitBuffer AddUInt(uint value)
        {
            do
            {
                var group = value & 0x7Fu;
                value >>= 7;
                if (value != 0) group |= 0x80u;
                Add(8, group);
            } while (value != 0);
            return this;
        }

        public uint ReadUInt()
        {
            uint result = 0;
            for (var shift = 0; shift < 35; shift += 7)
            {
                var group = Read(8);
                result |= (group & 0x7Fu) << shift;
                if ((group & 0x80u) == 0) return result;
            }
            throw new FormatException("Malformed variable-length integer in the bit buffer");
        }

        public BitBuffer AddInt(int value) => AddUInt((uint)((value << 1) ^ (value >> 31)));

        public int ReadInt()
        {
            var value = ReadUInt();
            return (int)(value >> 1) ^ -(int)(value & 1);
        }

        public BitBuffer AddUShort(ushort value) => AddUInt(value);

        public ushort ReadUShort() => (ushort)ReadUInt();
    }
}
