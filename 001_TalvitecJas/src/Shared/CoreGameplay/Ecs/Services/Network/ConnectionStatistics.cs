/*
 * Keeps running byte totals for reliable sends, unreliable sends and received data; each call adds
 * an int count to a long total.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network
{
    public class ConnectionStatistics
    {
        public long SendReliableBytes { get; private set; }
        public long SendUnreliableBytes { get; private set; }
        public long ReceivedBytes { get; private set; }

        public void IncSendReliableBytes(int bytesCount) => SendReliableBytes += bytesCount;

        public void IncSendUnreliableBytes(int bytesCount) => SendUnreliableBytes += bytesCount;

        public void IncReceivedBytes(int bytesCount) => ReceivedBytes += bytesCount;
    }
}
