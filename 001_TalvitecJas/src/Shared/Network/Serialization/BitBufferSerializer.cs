/*
 * Reads and writes message fields through a NetStack BitBuffer, implementing the same IDataReader
 * and IDataWriter as MemStreamSerializer with a more compact encoding. Floats and vector
 * components travel as 16-bit half-precision values, strings as a uint byte count followed by
 * their UTF-8 bytes, and bools through the buffer's AddBool. PrepareByteBuffer copies the finished
 * bits into ByteBuffer for sending.
 */
using System;
using System.Text;
using NetStack.Quantization;
using NetStack.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.Network.Serialization
{
    public sealed partial class BitBufferSerializer : IDataReader, IDataWriter
    {
        /// <summary>
        /// Per-thread scratch array shared by ReadString and WriteString; it only grows, and is
        /// replaced whenever a string needs more room.
        /// </summary>
        [ThreadStatic]
        private static byte[] _stringBytes;
        
        public readonly BitBuffer BitBuffer;
        /// <summary>
        /// Fixed at 1024 &lt;&lt; 6 = 65536 bytes and used as the target of PrepareByteBuffer.
        /// </summary>
        public readonly byte[] ByteBuffer;

        public BitBufferSerializer() : this(new BitBuffer(375))
        {
        }

        public BitBufferSerializer(BitBuffer buffer)
        {
            BitBuffer = Ensure.NotNull(buffer, nameof(buffer));
            ByteBuffer = new byte[1024 << 6];
        }

        public int Length => BitBuffer.Length;

        public int PrepareByteBuffer()
        {
            // The count that ToArray returns, with any byte the copy itself adds, tells the caller how
            // many bytes of ByteBuffer to use.
            return BitBuffer.ToArray(ByteBuffer);
        }

        public int ReadInt() => BitBuffer.ReadInt();
        
        public uint ReadUInt() => BitBuffer.ReadUInt();

        public ushort ReadUShort() => BitBuffer.ReadUShort();

        public string ReadString()
        {
            var length = BitBuffer.ReadUInt();
            // Bounds the length prefix by the buffer's Length before allocating, which caps how
            // far one bad prefix can grow the scratch array.
            if (length > (uint) BitBuffer.Length)
            {
                throw new FormatException($"String length exceeds buffer size: {length}");
            }

            var bytes = _stringBytes;
            if (bytes == null || bytes.Length < length)
            {
                bytes = new byte[length];
                _stringBytes = bytes;
            }

            for (var i = 0; i < length; i++)
            {
                bytes[i] = ReadByte();
            }
            
            return Encoding.UTF8.GetString(bytes, 0, (int) length);
        }
        
        public byte ReadByte() => BitBuffer.ReadByte();
        public bool ReadBool() => BitBuffer.ReadBool();
        
        /// <summary>
        /// Half precision keeps an 11-bit significand, so precision drops as values grow; for
        /// example, values between 512 and 1024 come back in steps of 0.5.
        /// </summary>
        public float ReadFloat()
        {
            var halfValue = BitBuffer.ReadUShort();
            return HalfPrecision.Dequantize(halfValue);
        }
        
        public Vector2 ReadVector2() => new Vector2(ReadFloat(), ReadFloat());
        
        public Vector3 ReadVector3() => new Vector3(ReadFloat(), ReadFloat(), ReadFloat());

        public void ReadBytes(byte[] bytes, ushort bytesCount)
        {
            for (var i = 0; i < bytesCount; i++)
            {
                bytes[i] = ReadByte();
            }
        }

        public void WriteFloat(float value)
        {
            var halfValue = HalfPrecision.Quantize(value);
            BitBuffer.AddUShort(halfValue);
        }

        public void WriteVector2(Vector2 value)
        {
            WriteFloat(value.x);
            WriteFloat(value.y);
        }

        public void WriteVector3(Vector3 value)
        {
            WriteFloat(value.x);
            WriteFloat(value.y);
            WriteFloat(value.z);
        }

        public void WriteInt(int value) => BitBuffer.AddInt(value);
        
        public void WriteString(string value)
        {
            // UTF-8 needs at most three bytes per UTF-16 char, so four per char always fits: a
            // 5-char string reserves 20 bytes.
            var upperBound = value.Length << 2;
            var bytes = _stringBytes;
            if (bytes == null || bytes.Length < upperBound)
            {
                bytes = new byte[upperBound];
                _stringBytes = bytes;
            }

            var count = Encoding.UTF8.GetBytes(value, 0, value.Length, bytes, 0);

            // The prefix is the UTF-8 byte count, not the char count, and ReadString reads exactly
            // that many bytes.
            WriteUInt((uint) count);
            for (var i = 0; i < count; i++)
            {
                WriteByte(bytes[i]);
            }
        }

        public void WriteUInt(uint value) => BitBuffer.AddUInt(value);

        public void WriteUShort(ushort value) => BitBuffer.AddUShort(value);

        public void WriteBytes(byte[] bytes, ushort bytesCount)
        {
            for (var i = 0; i < bytesCount; i++)
            {
                WriteByte(bytes[i]);
            }
        }

        public void WriteByte(byte value) => BitBuffer.AddByte(value);
        
        /// <summary>
        /// Returns its argument so a writer can test presence and write the flag in one call.
        /// </summary>
        public bool WriteBool(bool value)
        {
            BitBuffer.AddBool(value);
            return value;
        }
    }
}
