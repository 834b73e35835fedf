/*
 * Replicates a single unsigned time value; reading, writing, copying and equality all act on that
 * one uint.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public class TimeComponent : IReplicationComponent {
        public uint value;

        public void ReadFrom(IDataReader reader) {
            value = reader.ReadUInt();
        }

        public void WriteTo(IDataWriter writer) {
            writer.WriteUInt(value);
        }

        public void CopyTo(IReplicationComponent component) {
            ((TimeComponent)component).value = value;
        }

        public bool EqualsTo(IReplicationComponent component) {
            // Plain numeric comparison, since the value is a uint rather than an id object.
            return ((TimeComponent)component).value == value;
        }
    }
}
