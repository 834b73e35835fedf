/*
 * Replicates an entity's id as an unsigned int, with a primary index so each id resolves to at
 * most one entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public class EntityIdentityComponent : IReplicationComponent {
        [PrimaryEntityIndex]
        public CcgEntityId value;

        public void ReadFrom(IDataReader reader) {
            value = CcgEntityId.ValueOf(reader.ReadUInt());
        }

        public void WriteTo(IDataWriter writer) {
            writer.WriteUInt(value.Value);
        }

        public void CopyTo(IReplicationComponent component) {
            ((EntityIdentityComponent)component).value = value;
        }

        /// <summary>
        /// Casts its argument, so comparing against a different component type throws
        /// InvalidCastException; otherwise equal means the same id value.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component) {
            return ((EntityIdentityComponent)component).value.Equals(value);
        }
    }
}
