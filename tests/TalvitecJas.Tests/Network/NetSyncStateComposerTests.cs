/*
 * Splits an LZ4-compressed sync state into two parts of one frame and feeds them to the composer
 * in reverse order. It checks that the composer rebuilds the original bytes and clears the
 * compression flag, and that a part from a frame older than the one in progress yields nothing.
 */
using System.Linq;
using K4os.Compression.LZ4;
using Talvitec.Jas.Shared.CoreGameplay.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Xunit;

namespace TalvitecJas.Tests.Network
{
    public class NetSyncStateComposerTests
    {
        private static NetSyncState Part(uint frame, byte number, byte count, byte[] bytes, bool compressed)
        {
            var part = NetSyncState.Get();
            part.currentFrame = frame;
            part.partNumber = number;
            part.partsCount = count;
            part.flags = NetSyncState.CreateFlags(compressed);
            part.entitiesStateBytes = bytes;
            part.entitiesStateLength = (ushort) bytes.Length;
            return part;
        }

        [Fact]
        public void PartsArrivingOutOfOrderAreJoinedAndDecompressed()
        {
            // Repeating the pattern 0 to 6 makes the 3000 bytes compress well.
            var state = Enumerable.Range(0, 3000).Select(i => (byte) (i % 7)).ToArray();
            var packed = new byte[LZ4Codec.MaximumOutputSize(state.Length)];
            var packedLength = LZ4Codec.Encode(state, 0, state.Length, packed, 0, packed.Length);
            var first = packed.Take(packedLength / 2).ToArray();
            // first takes the lower half, rounded down, and second takes the rest: a packed length
            // of 41 gives 20 and 21 bytes.
            var second = packed.Skip(packedLength / 2).Take(packedLength - first.Length).ToArray();
            var composer = new NetSyncStateComposer();

            // Part numbers start at 1, and part 2 of 2 on its own cannot complete the frame.
            Assert.False(composer.Add(Part(5, 2, 2, second, true)).HasValue);
            Assert.True(composer.Add(Part(5, 1, 2, first, true)).TryGet(out var whole));

            // The array may be longer than the data, so only entitiesStateLength bytes are
            // compared.
            Assert.Equal(state, whole.entitiesStateBytes.Take(whole.entitiesStateLength));
            Assert.False(whole.IsLzCompressed());
        }

        [Fact]
        public void PartOfAnOlderFrameIsDropped()
        {
            var composer = new NetSyncStateComposer();
            composer.Add(Part(9, 1, 2, new byte[] { 1 }, false));

            // Frame 8 is a complete single part, yet it arrives after frame 9 began and is
            // discarded.
            Assert.False(composer.Add(Part(8, 1, 1, new byte[] { 2 }, false)).HasValue);
        }
    }
}
