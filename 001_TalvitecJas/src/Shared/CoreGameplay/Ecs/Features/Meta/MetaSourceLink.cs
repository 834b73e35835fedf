/*
 * Identifies a meta source by source type and asset name, both as a value type and as an indexed
 * replicated component. The asset name is lower-cased with the invariant culture on construction,
 * so names that differ only in case produce equal links and equal hashes. The component writes the
 * type as one byte and the name as a string. Reading goes back through the constructor, so the
 * lower-casing holds for received data too.
 */
using System;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public readonly struct MetaSourceLink : IEquatable<MetaSourceLink>
    {
        public readonly MetaSourceType SourceType;
        public readonly string AssetName;

        public MetaSourceLink(MetaSourceType sourceType, string assetName)
        {
            SourceType = sourceType;
            // Requires a non-null name; for example, Hero and HERO both become hero.
            AssetName = assetName.ToLowerInvariant();
        }

        public bool Equals(MetaSourceLink other)
        {
            return SourceType == other.SourceType && AssetName == other.AssetName;
        }

        public override bool Equals(object obj)
        {
            return obj is MetaSourceLink other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine((int)SourceType, AssetName);
        }

        public static bool operator ==(MetaSourceLink left, MetaSourceLink right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(MetaSourceLink left, MetaSourceLink right)
        {
            return !left.Equals(right);
        }
    }

    [Meta]
    [Client, Server]
    public class MetaSourceLinkComponent : IReplicationComponent
    {
        [EntityIndex]
        public MetaSourceLink link;

        public void ReadFrom(IDataReader reader)
        {
            // The source type must fit in a byte, since only one byte is written and read for it.
            MetaSourceType sourceType = (MetaSourceType)reader.ReadByte();
            string assetName = reader.ReadString();

            link = new MetaSourceLink(sourceType, assetName);
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteByte((byte)link.SourceType);
            writer.WriteString(link.AssetName);
        }

        public void CopyTo(IReplicationComponent component)
        {
            MetaSourceLinkComponent other = (MetaSourceLinkComponent)component;
            other.link = link;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            MetaSourceLinkComponent other = (MetaSourceLinkComponent)component;

            return other.link.Equals(link);
        }
    }
}
