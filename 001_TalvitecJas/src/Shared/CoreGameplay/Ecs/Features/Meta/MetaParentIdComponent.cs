/*
 * Replicated meta component that stores a parent MetaId and is indexed so entities can be looked
 * up by parent. On the wire it is a single unsigned integer, the id's InternalId, which is read
 * back through the MetaId constructor. CopyTo and EqualsTo cast their argument, so they require
 * another MetaParentIdComponent.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    [Meta]
    public class MetaParentIdComponent : IReplicationComponent
    {
        [EntityIndex] public MetaId value;

        public void ReadFrom(IDataReader reader)
        {
            uint rawValue = reader.ReadUInt();
            value = new MetaId(rawValue);
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(value.InternalId);
        }

        public void CopyTo(IReplicationComponent component)
        {
            MetaParentIdComponent other = (MetaParentIdComponent)component;
            other.value = value;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            MetaParentIdComponent other = (MetaParentIdComponent)component;
            return value.Equals(other.value);
        }
    }
}
