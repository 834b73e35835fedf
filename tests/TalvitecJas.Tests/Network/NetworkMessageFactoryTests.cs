/*
 * Checks that the message factory rebuilds a message from a stream holding a ushort message code
 * followed by the message's own bytes, and that a code missing from the map raises JasException.
 */
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Network.Serialization;
using Xunit;

namespace TalvitecJas.Tests.Network
{
    public class NetworkMessageFactoryTests
    {
        [Fact]
        public void MessageIsRebuiltFromItsCodeAndBytes()
        {
            var map = new NetworkMessageMap();
            // With two types registered, the code written below comes from the map rather than
            // being a fixed value.
            map.RegisterMessage(typeof(SetDeathZoneStateRpc));
            map.RegisterMessage(typeof(SetInvulnerableCommand));
            var factory = NetworkMessageFactory.Create(map);

            var sent = SetInvulnerableCommand.Get();
            sent.IsInvulnerable = true;
            sent.EntityId = 42;
            var stream = new MemStreamSerializer();
            stream.WriteUShort((ushort) map.GetMessageCode(typeof(SetInvulnerableCommand)));
            sent.WriteTo(stream);
            // Rewinds the stream so that CreateMessage reads the code written first.
            stream.Stream.Position = 0;

            var got = Assert.IsType<SetInvulnerableCommand>(factory.CreateMessage(stream));
            Assert.True(got.IsInvulnerable);
            // EntityId is unsigned, hence 42u.
            Assert.Equal(42u, got.EntityId);
        }

        [Fact]
        public void UnknownCodeIsRejected()
        {
            var factory = NetworkMessageFactory.Create(new NetworkMessageMap());
            var stream = new MemStreamSerializer();
            stream.WriteUShort(7);
            stream.Stream.Position = 0;

            // The map is empty, so code 7 is unknown.
            Assert.Throws<JasException>(() => factory.CreateMessage(stream));
        }
    }
}
