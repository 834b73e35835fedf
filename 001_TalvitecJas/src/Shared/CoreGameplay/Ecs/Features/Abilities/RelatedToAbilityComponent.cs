/*
 * A replicated, immutable component that ties an entity to an ability id and a character blueprint
 * id. It is serialised as two strings, ability id first, then character id; ReadFrom must keep the
 * same order as WriteTo. CopyTo transfers both ids.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
  {
  [Client]
  [Server]
  public sealed class RelatedToAbilityComponent : ReplicationImmutableComponentBase<RelatedToAbilityComponent>
    {
    public AbilityId abilityId;
    public BlueprintId characterId;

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

    public override void CopyTo(RelatedToAbilityComponent component)
      {
      component.abilityId = abilityId;
      component.characterId = characterId;
      }
    }
  }
