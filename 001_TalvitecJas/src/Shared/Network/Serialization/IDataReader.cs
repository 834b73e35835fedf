using UnityEngine;

namespace Talvitec.Jas.Shared.Network.Serialization
{
    /// <summary>
    /// Reads serialized values back in the order an <see cref="IDataWriter"/> wrote them.
    /// </summary>
    public interface IDataReader
    {
        int ReadInt();

        uint ReadUInt();

        ushort ReadUShort();

        string ReadString();

        byte ReadByte();

        bool ReadBool();

        float ReadFloat();

        Vector2 ReadVector2();

        Vector3 ReadVector3();

        /// <summary>
        /// Reads bytesCount bytes into the start of bytes.
        /// </summary>
        void ReadBytes(byte[] bytes, ushort bytesCount);
    }
}
