/*
 * Replicates the entity id of a spawned character as one unsigned int.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public class SpawnedCharacterComponent : IReplicationComponent {
        public CcgEntityId CharacterId;

        /// <summary>
        /// Rebuilds the id from the unsigned int that WriteTo sent.
        /// </summary>
        public void ReadFrom(IDataReader reader) {
            CharacterId = CcgEntityId.ValueOf(reader.ReadUInt());
        }

        public void WriteTo(IDataWriter writer) {
            writer.WriteUInt(CharacterId.Value);
        }

        public void CopyTo(IReplicationComponent component) {
            ((SpawnedCharacterComponent)component).CharacterId = CharacterId;
        }

        /// <summary>
        /// Casts the argument to this type, so only another SpawnedCharacterComponent may be
        /// passed; equal means the same character id.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component) {
            return ((SpawnedCharacterComponent)component).CharacterId.Equals(CharacterId);
        }
    }
}
