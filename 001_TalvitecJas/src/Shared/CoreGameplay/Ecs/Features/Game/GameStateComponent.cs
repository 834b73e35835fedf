/*
 * Replicated game state component in the client and server contexts. It is serialized as a single
 * byte, and ReadFrom casts the byte back to GameStates, so the enum's values must fit in 0 to 255
 * to survive the round trip.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    [Client]
    [Server]
    public class GameStateComponent : IReplicationComponent
    {
        public GameStates state;

        public void ReadFrom(IDataReader reader)
        {
            state = (GameStates) reader.ReadByte();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteByte((byte) state);
        }

        public void CopyTo(IReplicationComponent component)
        {
            var other = (GameStateComponent) component;
            other.state = state;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var other = (GameStateComponent) component;
            return other.state == state;
        }
    }
}
