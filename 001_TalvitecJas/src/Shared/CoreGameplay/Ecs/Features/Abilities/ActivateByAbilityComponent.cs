/*
 * Replicated, immutable component that records the ability slot, ability id and character
 * blueprint an entity was activated by. The wire format is one int followed by two strings, in the
 * order ReadFrom and WriteTo share.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    [Client]
    [Server]
    [Meta]
    public class ActivateByAbilityComponent : ReplicationImmutableComponentBase<ActivateByAbilityComponent>
    {
        public int abilitySlot;
        
        public AbilityId abilityId;
        
        public BlueprintId characterId;

        /// <summary>
        /// Must read in the same order WriteTo writes: slot, then ability id, then character id.
        /// </summary>
        public override void ReadFrom(IDataReader reader)
        {
            abilitySlot = reader.ReadInt();
            abilityId = new AbilityId(reader.ReadString());
            characterId = BlueprintId.ValueOf(reader.ReadString());
        }

        public override void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(abilitySlot);
            writer.WriteString(abilityId.Value);
            writer.WriteString(characterId.Value);
        }

        public override void CopyTo(ActivateByAbilityComponent component)
        {
            component.abilitySlot = abilitySlot;
            component.abilityId = abilityId;
            component.characterId = characterId;
        }
    }
}
