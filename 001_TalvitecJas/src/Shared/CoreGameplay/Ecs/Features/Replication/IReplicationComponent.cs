/*
 * Entitas component that reads and writes itself through a data reader and writer, copies itself
 * into another replication component, and compares itself with one.
 */
using Entitas;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication {
    public interface IReplicationComponent : IComponent {
        void ReadFrom(IDataReader reader);

        void WriteTo(IDataWriter writer);

        void CopyTo(IReplicationComponent component);

        bool EqualsTo(IReplicationComponent component);
    }
}
