/*
 * Replicated component, present in the meta, client and server contexts, that names a parent meta
 * id as a string and is indexed by it. It is serialized as one string. EqualsTo compares with
 * string.Equals, which is ordinal and case-sensitive, and both CopyTo and EqualsTo require the
 * argument to be a MetaPartOfComponent.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    [Meta]
    [Client, Server]
    public class MetaPartOfComponent : IReplicationComponent
    {
        [EntityIndex] public string parentMetaId;
        
        public void ReadFrom(IDataReader reader)
        {
            parentMetaId = reader.ReadString();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteString(parentMetaId);
        }

        public void CopyTo(IReplicationComponent component)
        {
            MetaPartOfComponent other = (MetaPartOfComponent)component;
            other.parentMetaId = parentMetaId;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            MetaPartOfComponent other = (MetaPartOfComponent)component;
            return other.parentMetaId.Equals(parentMetaId);
        }
    }
}
