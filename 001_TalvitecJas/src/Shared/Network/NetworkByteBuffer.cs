/*
 * Pairs a byte array with a separate byte count field.
 */
namespace Talvitec.Jas.Shared.Network
{
    public class NetworkByteBuffer
    {
        public byte[] bytes;
        public int bytesCount;
    }
}
