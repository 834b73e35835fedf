/*
 * Replicated Meta-context component holding an entity's MetaId. It is a primary entity index, so
 * an id resolves to a single entity. Serialization reads and writes only the raw uint.
 */
using System;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    [Meta]
    public class MetaIdComponent : IReplicationComponent
    {
        [PrimaryEntityIndex] public MetaId value;

        public void ReadFrom(IDataReader reader)
        {
            var internalId = reader.ReadUInt();
            value = new MetaId(internalId);
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(value.InternalId);
        }

        /// <summary>
        /// The argument is cast without a check, so any type other than MetaIdComponent throws
        /// InvalidCastException.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            ((MetaIdComponent)component).value = value;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            // The same unchecked cast as CopyTo applies here.
            var other = (MetaIdComponent)component;
            return value.Equals(other.value);
        }
    }
}
