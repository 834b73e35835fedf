/*
 * Replicated marker component with no data: reading, writing and copying do nothing and any two
 * instances compare equal, so only its presence on an entity matters.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Server]
    public class InvulnerableComponent : IReplicationComponent, IComponent
    {
        public void ReadFrom(IDataReader reader)
        { }

        public void WriteTo(IDataWriter writer)
        { }

        public void CopyTo(IReplicationComponent component)
        { }

        public bool EqualsTo(IReplicationComponent component) => true;
    }
}
