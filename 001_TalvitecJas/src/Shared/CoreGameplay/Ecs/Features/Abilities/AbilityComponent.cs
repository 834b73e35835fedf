/*
 * Replicated, immutable component that records which ability an entity is and which character
 * blueprint it belongs to. It is sent as two strings, and ReadFrom and WriteTo must keep the same
 * field order for peers to decode it.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    [Client]
    [Server]
    [Meta]
    public class AbilityComponent : ReplicationImmutableComponentBase<AbilityComponent>, IAutoReplicationMarker
    {
        public AbilityId abilityId;

        public BlueprintId characterId;

        /// <summary>
        /// The order ability id then character id must match WriteTo exactly, because the reader
        /// has no field tags.
        /// </summary>
        public override void ReadFrom(IDataReader reader)
        {
            abilityId = new AbilityId(reader.ReadString());
            characterId = BlueprintId.ValueOf(reader.ReadString());
        }

        public override void WriteTo(IDataWriter writer)
        {
            writer.WriteString(abilityId.Value);
            writer.WriteString(characterId.Value);
        }

        /// <summary>
        /// AbilityId is immutable, so sharing the same instance between components is enough.
        /// </summary>
        public override void CopyTo(AbilityComponent component)
        {
            component.abilityId = abilityId;
            component.characterId = characterId;
        }
    }
}
