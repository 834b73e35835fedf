/*
 * Replicated marker component for client and server with no fields. Reading, writing and copying
 * do nothing, and EqualsTo always returns true, so only its presence on an entity carries meaning
 * and the wire payload is empty.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Client, Server]
    public class CanBeAttackedByAllyComponent : IReplicationComponent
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
