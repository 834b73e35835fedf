/*
 * Replicates a parent entity id as an unsigned int and indexes it, so the children of one parent
 * can be found together.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public class ParentComponent : IReplicationComponent {
        [EntityIndex]
        public CcgEntityId Value;

        /// <summary>
        /// Unlike the actor-id components, it replaces the value on every read without comparing
        /// first.
        /// </summary>
        public void ReadFrom(IDataReader reader) {
            Value = CcgEntityId.ValueOf(reader.ReadUInt());
        }

        public void WriteTo(IDataWriter writer) {
            writer.WriteUInt(Value.Value);
        }

        public void CopyTo(IReplicationComponent component) {
            ((ParentComponent)component).Value = Value;
        }

        /// <summary>
        /// The argument must be a ParentComponent; equality compares the stored ids.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component) {
            return ((ParentComponent)component).Value.Equals(Value);
        }
    }
}
