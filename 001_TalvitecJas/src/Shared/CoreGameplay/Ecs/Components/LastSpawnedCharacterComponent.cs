/*
 * Replicates two ids for one character, its entity id and its blueprint id, sent as an unsigned
 * int followed by a string.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public sealed class LastSpawnedCharacterComponent : IReplicationComponent {
        public CcgEntityId characterEntityId;
        public BlueprintId characterMetaId;

        /// <summary>
        /// Reads in the same order WriteTo writes: the entity id first, the blueprint id second.
        /// </summary>
        public void ReadFrom(IDataReader reader) {
            characterEntityId = CcgEntityId.ValueOf(reader.ReadUInt());
            characterMetaId = BlueprintId.ValueOf(reader.ReadString());
        }

        public void WriteTo(IDataWriter writer) {
            writer.WriteUInt(characterEntityId.Value);
            writer.WriteString(characterMetaId.Value);
        }

        public void CopyTo(IReplicationComponent component) {
            var last = (LastSpawnedCharacterComponent)component;
            last.characterEntityId = characterEntityId;
            last.characterMetaId = characterMetaId;
        }

        /// <summary>
        /// Both ids must match for equality; a different blueprint with the same entity id still
        /// counts as a change.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component) {
            var last = (LastSpawnedCharacterComponent)component;
            return last.characterEntityId.Equals(characterEntityId) && last.characterMetaId.Equals(characterMetaId);
        }
    }
}
