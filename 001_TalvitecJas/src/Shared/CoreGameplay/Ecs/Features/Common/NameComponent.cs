/*
 * Replicated component that holds an entity's name: the string is written to and read from the
 * network stream, copied into another instance, and compared by value.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common
{
    [Meta]
    [Server]
    public class NameComponent : IReplicationComponent
    {
        public string name;

        public void ReadFrom(IDataReader reader)
        {
            name = reader.ReadString();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteString(name);
        }

        public void CopyTo(IReplicationComponent component)
        {
            var target = (NameComponent) component;
            target.name = name;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var other = (NameComponent) component;
            // Equals is called on the other instance's name, so that name must not be null.
            return other.name.Equals(name);
        }
    }
}
