/*
 * Round-trips network messages through the bit-packing serializer. Transfer writes with one
 * serializer, flattens the result to bytes and loads them into a fresh receiver, as a network hop
 * would. The tests check a join request with mixed field types, the half-precision encoding of
 * floats, and the refusal of a string longer than the buffer.
 */
using System;
using NetStack.Serialization;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;
using Xunit;

namespace TalvitecJas.Tests.Network
{
    public class BitBufferSerializerTests
    {
        private static BitBufferSerializer Transfer(Action<BitBufferSerializer> write)
        {
            var sender = new BitBufferSerializer();
            write(sender);
            // PrepareByteBuffer returns how many bytes of ByteBuffer are valid, and only that
            // prefix is copied to the receiver.
            var length = sender.PrepareByteBuffer();
            var receiver = new BitBufferSerializer(new BitBuffer(375));
            receiver.BitBuffer.FromArray(sender.ByteBuffer, 0, length);
            return receiver;
        }

        [Fact]
        public void JoinRequestSurvivesTheBitPacker()
        {
            var sent = JoinRequest.Get();
            sent.GameId = "game-1";
            sent.GameMode = "tdm";
            // Non-Latin text checks that multi-byte characters survive.
            sent.GameMap = "Ключ карты";
            sent.GameConfigVersion = -7;
            sent.PlayerId = "p1";
            sent.PlayerName = "Player";
            sent.MaxPlayersInRoom = 10;
            sent.OpenToJoinTime = 300000;
            sent.TeamId = Maybe<int>.Some(2);
            sent.Scenario = true;
            sent.DropTeam = "DropTeams/Alpha";
            sent.CheckSum = "";

            var got = JoinRequest.Get();
            got.ReadFrom(Transfer(sent.WriteTo));

            Assert.Equal(("game-1", "tdm", "Ключ карты", -7), (got.GameId, got.GameMode, got.GameMap, got.GameConfigVersion));
            // MinPlayersInRoom and Bot were never set on sent, so their defaults, 0 and false,
            // must also arrive.
            Assert.Equal(("p1", "Player", 0, 10, 300000), (got.PlayerId, got.PlayerName, got.MinPlayersInRoom, got.MaxPlayersInRoom, got.OpenToJoinTime));
            Assert.True(got.TeamId.TryGet(out var team) && team == 2);
            Assert.Equal((false, true, "DropTeams/Alpha", ""), (got.Bot, got.Scenario, got.DropTeam, got.CheckSum));
        }

        [Fact]
        public void FloatsTravelInHalfPrecision()
        {
            var sent = NetVector3.Get();
            sent.X = 1.2345f;
            sent.Y = -250.3f;
            sent.Z = 100000f;

            var got = NetVector3.Get();
            got.ReadFrom(Transfer(sent.WriteTo));

            // Half precision keeps 10 fraction bits, a step of about 0.001 between 1 and 2, so
            // 1.2345 lands within 0.001.
            Assert.Equal(1.2345f, got.X, 0.001f);
            // Between 128 and 256 the step is 0.125, and -250.3 is nearest to -250.25.
            Assert.Equal(-250.25f, got.Y);
            // 100000 is beyond the largest half value, 65504, so it becomes infinity.
            Assert.Equal(float.PositiveInfinity, got.Z);
        }

        [Fact]
        public void StringLongerThanTheBufferIsRejected()
        {
            var reader = Transfer(w => w.WriteUInt(1000));

            // The only thing written is the number 1000, which ReadString meets where it expects a
            // string.
            Assert.Throws<FormatException>(() => reader.ReadString());
        }
    }
}
