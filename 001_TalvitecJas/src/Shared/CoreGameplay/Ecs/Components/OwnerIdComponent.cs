/*
 * Replicates the owning actor's id, with a non-unique index so all entities of one owner can be
 * looked up.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public class OwnerIdComponent : IReplicationComponent {
        [EntityIndex]
        public CcgActorId Value;

        public void ReadFrom(IDataReader reader) {
            var actorId = reader.ReadInt();
            // Reuses the current id object when the received int equals it; a new one is made only
            // when the value is absent or different.
            if (Value == null || Value.Value != actorId) {
                Value = CcgActorId.ValueOf(actorId);
            }
        }

        public void WriteTo(IDataWriter writer) {
            writer.WriteInt(Value.Value);
        }

        public void CopyTo(IReplicationComponent component) {
            ((OwnerIdComponent)component).Value = Value;
        }

        public bool EqualsTo(IReplicationComponent component) {
            return ((OwnerIdComponent)component).Value.Equals(Value);
        }
    }
}
