/*
 * Server-side replicated player name, sent as a single string.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Server]
    public class PlayerNameComponent : IReplicationComponent {
        public string name;

        public void ReadFrom(IDataReader reader) {
            name = reader.ReadString();
        }

        public void WriteTo(IDataWriter writer) {
            // A null name goes out as an empty string, so the receiver reads "" rather than null.
            writer.WriteString(name ?? string.Empty);
        }

        public void CopyTo(IReplicationComponent component) {
            ((PlayerNameComponent)component).name = name;
        }

        public bool EqualsTo(IReplicationComponent component) {
            // Static string.Equals handles null on either side and treats two nulls as equal.
            return string.Equals(((PlayerNameComponent)component).name, name);
        }
    }
}
