/*
 * Server-side replicated component that links a server entity to a meta entity by MetaId and is
 * indexed for lookup; SpawnSystem reads it to find the meta entity to enrich from. It travels as
 * the id's InternalId, one unsigned integer, and is rebuilt with the MetaId constructor on read.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    [Server]
    public class MetaRef : IReplicationComponent
    {
        [EntityIndex] 
        public MetaId value;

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
            MetaRef other = (MetaRef)component;
            other.value = value;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            MetaRef other = (MetaRef)component;

            return value.Equals(other.value);
        }
    }
}
