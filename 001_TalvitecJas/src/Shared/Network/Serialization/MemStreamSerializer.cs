/*
 * Reads and writes message fields with BinaryReader and BinaryWriter over one fixed 131072-byte
 * array (1024 << 7) wrapped in a MemoryStream. Unlike BitBufferSerializer, it writes floats as
 * full 32-bit values, bools as one byte and strings in BinaryWriter's length-prefixed UTF-8 form.
 * NetworkMessageFactory.CreateMessage reads a ushort message code and then the message body from
 * an instance of this type.
 */
using System;
using System.IO;
using System.Text;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.Network.Serialization
{
    // Instance per thread, not recursive safe.
    public class MemStreamSerializer : IDataReader, IDataWriter
    {
        [ThreadStatic]
        private static MemStreamSerializer Serializer;

        public readonly byte[] ByteBuffer;
        public readonly MemoryStream Stream;
        public readonly BinaryReader Reader;
        public readonly BinaryWriter Writer;

        /// <summary>
        /// Returns this thread's instance with length and position set back to zero, discarding
        /// what was there before.
        /// </summary>
        public static MemStreamSerializer GetMemStreamSerializer()
        {
            var serializer = Serializer;
            if (serializer is null)
            {
                serializer = new MemStreamSerializer();
                Serializer = serializer;
            }
            
            serializer.Stream.SetLength(0);
            serializer.Stream.Position = 0;
            return serializer;
        }

        public MemStreamSerializer()
        {
            ByteBuffer = new byte[1024 << 7];
            // A MemoryStream over a supplied array cannot grow, so writes past 131072 bytes throw
            // instead of reallocating.
            Stream = new MemoryStream(ByteBuffer);
            // leaveOpen set to true keeps the stream usable if either the reader or the writer is
            // disposed.
            Reader = new BinaryReader(Stream, Encoding.UTF8, true);
            Writer = new BinaryWriter(Stream, Encoding.UTF8, true);
        }

        public int ReadInt() => Reader.ReadInt32();

        public uint ReadUInt() => Reader.ReadUInt32();

        public ushort ReadUShort() => Reader.ReadUInt16();

        public byte ReadByte() => Reader.ReadByte();


        /// <summary>
        /// Any non-zero byte reads as true, while WriteBool only writes 0 or 1.
        /// </summary>
        public bool ReadBool() => ReadByte() != 0;

        public string ReadString()
        {
            return Reader.ReadString();
        }

        public float ReadFloat()
        {
            return Reader.ReadSingle();
        }

        public Vector2 ReadVector2() => new Vector2(ReadFloat(), ReadFloat());

        public Vector3 ReadVector3() => new Vector3(ReadFloat(), ReadFloat(), ReadFloat());

        public void ReadBytes(byte[] bytes, ushort bytesCount)
        {
            // Copies at most bytesCount bytes from the current stream position into the start of
            // bytes.
            Reader.Read(bytes, 0, bytesCount);
        }

        public void WriteInt(int value)
        {
            Writer.Write(value);
        }

        public void WriteUInt(uint value)
        {
            Writer.Write(value);
        }

        public void WriteUShort(ushort value)
        {
            Writer.Write(value);
        }

        public void WriteByte(byte value)
        {
            Writer.Write(value);
        }

        public bool WriteBool(bool value)
        {
            Writer.Write((byte) (value ? 1 : 0));
            return value;
        }

        public void WriteString(string value)
        {
            Writer.Write(value);
        }

        public void WriteFloat(float value)
        {
            Writer.Write(value);
        }

        public void WriteVector2(Vector2 value)
        {
            Writer.Write(value.x);
            Writer.Write(value.y);
        }

        public void WriteVector3(Vector3 value)
        {
            Writer.Write(value.x);
            Writer.Write(value.y);
            Writer.Write(value.z);
        }

        public void WriteBytes(byte[] bytes, ushort bytesCount)
        {
            Writer.Write(bytes, 0, bytesCount);
        }
    }
}
