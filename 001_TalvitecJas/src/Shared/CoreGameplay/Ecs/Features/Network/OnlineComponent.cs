/*
 * Server-context flag component with no fields. Replication therefore reads, writes and copies
 * nothing, and any two instances compare equal.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network
{
    [Server]
    public class OnlineComponent : IReplicationComponent
    {
        public void ReadFrom(IDataReader reader)
        {
        }

        public void WriteTo(IDataWriter writer)
        {
        }

        public void CopyTo(IReplicationComponent component)
        {
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            return true;
        }
    }
}
