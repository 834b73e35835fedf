using UnityEngine;

namespace Talvitec.Jas.Shared.Network.Serialization
{
    /// <summary>
    /// Writes values to serialize; an <see cref="IDataReader"/> reads them back in the same order.
    /// </summary>
    public interface IDataWriter
    {
        void WriteInt(int value);

        void WriteUInt(uint value);

        void WriteUShort(ushort value);

        void WriteString(string value);

        void WriteByte(byte value);

        /// <summary>
        /// Returns the value written, so the call can stand inside an expression.
        /// </summary>
        bool WriteBool(bool value);

        void WriteFloat(float value);

        void WriteVector2(Vector2 value);

        void WriteVector3(Vector3 value);

        /// <summary>
        /// Writes the first bytesCount bytes of bytes.
        /// </summary>
        void WriteBytes(byte[] bytes, ushort bytesCount);
    }
}
