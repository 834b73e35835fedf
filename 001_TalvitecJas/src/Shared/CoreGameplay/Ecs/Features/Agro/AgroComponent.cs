/*
 * Server-side replicated record of the agro one source has built up against one owner. On the wire
 * it is the owner id and source id as uints, then the amount as an int. ReadFrom must read in the
 * same order WriteTo writes. ownerId copies id.ownerId so it can serve as a secondary index for
 * lookups by owner.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  [Server]
  public class AgroComponent : IReplicationComponent
  {
    [PrimaryEntityIndex] public AgroId id;
    [EntityIndex] public CcgEntityId ownerId;
    public int amount;

    public void ReadFrom(IDataReader reader)
    {
      id = new AgroId(CcgEntityId.ValueOf(reader.ReadUInt()), CcgEntityId.ValueOf(reader.ReadUInt()));
      ownerId = id.ownerId;
      amount = reader.ReadInt();
    }

    public void WriteTo(IDataWriter writer)
    {
      writer.WriteUInt(id.ownerId.Value);
      writer.WriteUInt(id.sourceId.Value);
      writer.WriteInt(amount);
    }

    public void CopyTo(IReplicationComponent component)
    {
      var target = (AgroComponent) component;
      target.id = id;
      target.ownerId = id.ownerId;
      target.amount = amount;
    }

    public bool EqualsTo(IReplicationComponent component)
    {
      var target = (AgroComponent) component;
      // ownerId is not compared because ReadFrom and CopyTo both set it from id.
      return id.Equals(target.id) && amount == target.amount;
    }
  }
}
