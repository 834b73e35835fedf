/*
 * Sync state header size, compression size threshold and LZ4 level, kept as mutable static fields
 * rather than const.
 */
using K4os.Compression.LZ4;

namespace Talvitec.Jas.Shared.CoreGameplay.Network
{
    public static class NetworkConstants
    {
        public static int NetSyncStateHeaderSize = 37;

        public static int NetSyncStatePayloadSizeToEnableCompression = 200;

        public static LZ4Level NetSyncStatePayloadCompressionLevel = LZ4Level.L00_FAST;
    }
}
